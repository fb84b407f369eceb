/*
 * Data form of a product key: the partner code and unique value packed inside it, plus its
 * encrypted and decrypted strings. The static helpers classify Product values: one maps an exact
 * single flag to its ProductCodes id, and the other tests a combined mask for the subscription
 * flags.
 */
namespace BravaTor.DTO
{
    public class ProductKey
    {
        /// <summary>
        /// "Keys used for distribution channel"
        /// </summary>
        public byte PartnerCode { get; set; }

        /// <summary>
        /// "Hexadecimal to decimal for key exchange"
        /// </summary>
        public long Unique { get; set; }

        /// <summary>
        /// BravaTor.ProductKey.DecryptProductKey fills this with decrypted byte 7, which is where
        /// GenerateProductKey writes its random salt.
        /// </summary>
        public long NotUsed { get; set; }
        public string EncryptedKey { get; set; } //For debugging
        public string DecryptedKey { get; set; } //For debugging

        /// <summary>
        /// Maps the license product type to its product code
        /// </summary>
        public static ProductCodes MapProductTypeToProductCode(Product productType)
        {
            ProductCodes result = ProductCodes.None;
            // The switch matches the exact value, so a mask with several bits hits no case. For
            // example, Qvr5|Collab5 gives None, as do Unknown, Trial, TeacherOnly and every other
            // flag without a case.
            switch (productType)
            {
                // All six Qvr tiers share one code, so the mapping does not keep the tier.
                case Product.Qvr5:
                case Product.Qvr40:
                case Product.Qvr100:
                case Product.Qvr250:
                case Product.Qvr500:
                case Product.Qvr1000:
                    result = ProductCodes.QVR;
                    break;
                // The six Collab tiers collapse to Collaboration in the same way.
                case Product.Collab5:
                case Product.Collab40:
                case Product.Collab100:
                case Product.Collab250:
                case Product.Collab500:
                case Product.Collab1000:
                    result = ProductCodes.Collaboration;
                    break;
                case Product.Qtopia:
                    result = ProductCodes.QTopia;
                    break;
                // Wizteach and Blend both yield the Blend code.
                case Product.Wizteach:
                case Product.Blend:
                    result = ProductCodes.Blend;
                    break;
                // Content and PremiumLessons both yield PremiumContent.
                case Product.Content:
                case Product.PremiumLessons:
                    result = ProductCodes.PremiumContent;
                    break;
                case Product.Ximbus:
                    result = ProductCodes.Ximbus;
                    break;
                case Product.JalmeriaInteract:
                    result = ProductCodes.JalmeriaInteract;
                    break;
                case Product.GameZones:
                    result = ProductCodes.GameZones;
                    break;
                case Product.JalmeriaStudio:
                    result = ProductCodes.JalmeriaStudio;
                    break;
                case Product.JalmeriaMobile:
                    result = ProductCodes.JalmeriaMobile;
                    break;
                case Product.JalmeriaConnectBasic:
                    result = ProductCodes.JalmeriaConnectBasic;
                    break;
                case Product.JalmeriaConnectPremier:
                    result = ProductCodes.JalmeriaConnectPremier;
                    break;
                case Product.JalmeriaConnectPro:
                    result = ProductCodes.JalmeriaConnectPro;
                    break;
                case Product.JalmeriaConnectBasicAfterOneYear:
                    result = ProductCodes.JalmeriaConnectBasicAfterOneYear;
                    break;
                case Product.JalmeriaConnectEnterprise:
                    result = ProductCodes.JalmeriaConnectEnterprise;
                     break;
                case Product.JalmeriaConnectLimited:
                    result = ProductCodes.JalmeriaConnectLimited;
                    break;
                default:
                    result = ProductCodes.None;
                    break;
            }
            return result;
        }

        /// <summary>
        /// True when any of the four listed JalmeriaConnect flags or Ximbus is set, whatever other
        /// bits are present. For example, Blend|JalmeriaConnectPro gives true, while
        /// JalmeriaConnectLimited or JalmeriaConnectBasicAfterOneYear alone gives false.
        /// </summary>
        public static bool IsJalmeriaConnectOnlineProductType(Product productType)
        {
            return ((productType & Product.JalmeriaConnectBasic) == Product.JalmeriaConnectBasic ||
                   (productType & Product.JalmeriaConnectPremier) == Product.JalmeriaConnectPremier ||
                   (productType & Product.JalmeriaConnectPro) == Product.JalmeriaConnectPro ||
                   (productType & Product.JalmeriaConnectEnterprise) == Product.JalmeriaConnectEnterprise ||
                   (productType & Product.Ximbus) == Product.Ximbus);
        }
    }
}
