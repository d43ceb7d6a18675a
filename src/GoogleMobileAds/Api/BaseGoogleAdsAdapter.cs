/*
 * Shared public types for the GoogleMobileAds API: preset banner positions, a targeting gender,
 * the native ad kind, and how an in-app purchase ended, reported through ICustomInAppPurchase.
 */
using UnityEngine;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center,
        CenterLeft,
        CenterRight,
    }

    public enum Gender
    {
        Unknown,
        Male,
        Female
    };

    public enum NativeAdType
    {
        CustomTemplate
    }

    /// <summary>
    /// A purchase exposes its product id and takes back one PurchaseResolutionType outcome.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        string ProductId { get; }
        void RecordResolution(PurchaseResolutionType resolution);
    }

    public enum PurchaseResolutionType
    {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    };
}
