/*
 * Numeric product ids, not flags, that ProductKey.MapProductTypeToProductCode derives from Product
 * values. Several flags share one id, None is the fallback, and no Product maps to ActionPoint360.
 */
namespace BravaTor.DTO
{
    public enum ProductCodes
    {
        None = 0,

        //Products Codes
        QVR = 10,

        //Product Code
        ActionPoint360 = 14,

        //Product Ids
        Blend = 22,
        Ximbus = 23,
        JalmeriaInteract = 24,
        GameZones = 25,
        JalmeriaStudio = 26,
        JalmeriaMobile = 27,
        JalmeriaConnectBasic = 28,
        JalmeriaConnectPremier = 29,
        JalmeriaConnectPro = 30,
        JalmeriaConnectEnterprise = 31,
        JalmeriaConnectLimited = 32,
        JalmeriaConnectBasicAfterOneYear = 33,

        //Content Ids
        PremiumContent = 100,

        //Channel ids
        Collaboration = 21,
        QTopia = 13
    }
}
