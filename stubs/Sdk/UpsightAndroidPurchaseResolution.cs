// Stand-in for the Upsight (PlayHaven) Android SDK's purchase resolution enum.
public enum UpsightAndroidPurchaseResolution
{
    Bought,
    Cancelled,
    Error,
    Failed
}
