/*
 * Holds in-app purchase product IDs as compile-time string constants, with no state or methods.
 */
namespace EasyMobile
{
    /// <summary>
    /// Provides string constants for product IDs.
    /// </summary>
    public static class EM_IAPConstants
    {
        /// <summary>
        /// Each value is the member name without the Product_ prefix: Product_Ruby350ea gives
        /// "Ruby350ea".
        /// </summary>
        public const string Product_Sapphire35ea = "Sapphire35ea";
        public const string Product_Ruby350ea = "Ruby350ea";
        public const string Product_RemoveAds = "RemoveAds";
        public const string Product_Sapphire60ea = "Sapphire60ea";
        public const string Product_Sapphire10ea = "Sapphire10ea";
        public const string Product_Ruby600ea = "Ruby600ea";
        public const string Product_Ruby100ea = "Ruby100ea";
    }
}
