/// <summary>
/// iOS transaction error code. For more details, see http://goo.gl/1y1BpX
/// </summary>
public enum IOSTransactionErrorCode
{
    /// <summary>
    /// SKErrorUnknown is zero, so an unset code reads as unknown.
    /// </summary>
    SKErrorUnknown,
    SKErrorClientInvalid,
    SKErrorPaymentCancelled,
    SKErrorPaymentInvalid,
    SKErrorPaymentNotAllowed,
    SKErrorStoreProductNotAvailable
}
/// <summary>
/// Purchase state of an IAP. For more details, see http://goo.gl/XwYBQw 
/// </summary>
public enum InAppPurchaseState 
{ 
    /// <summary>
    /// Purchased is zero, so a default-initialized state reads as purchased.
    /// </summary>
    Purchased, 
    Failed, 
    Deferred, 
    Restored 
}
