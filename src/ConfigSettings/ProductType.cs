/*
 * Kinds of product to buy: four items, a bundle, ad removal, a subscription, and UNKNOWN.
 */
namespace ConfigSettings
{
    public enum ProductType
    {
        Item1,
        Item2,
        Item3,
        Item4,
        Bundle, //礼包
        RemoveAD, //去广告
        Subscribe, //订阅
        UNKNOWN,
    }
}
