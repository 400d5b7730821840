/*
 * Draws an example menu with a product text field and a button. The button calls FB.Canvas.Pay for
 * that product with action "purchaseitem", quantity 1 and the remaining arguments null, and passes
 * the outcome to HandleResult.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    internal class Pay : MenuBase
    {
        private string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);
            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        private void CallFBPay()
        {
            FB.Canvas.Pay(
                this.payProduct,
                "purchaseitem",
                1,
                null,
                null,
                null,
                null,
                null,
                this.HandleResult);
        }
    }
}
