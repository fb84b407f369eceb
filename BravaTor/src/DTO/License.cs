/*
 * A decoded license made of its activation code, product key, product flags and expiry, plus a
 * string map of product-key details that starts empty.
 */
using System;

namespace BravaTor.DTO
{
    public class License
    {
        public ActivationCode ActivationCode { get; set; }
        public ProductKey ProductKey { get; set; }
        public Product Products { get; set; }
        public DateTime? ExpireDate {get; set;}
        public bool NeverExpires { get; set; }

        public ProductKeyDetailsMap ProductKeyDetails { get; set; }

        public License()
        {
            NeverExpires = false;
            ProductKeyDetails = new ProductKeyDetailsMap();
        }

        /// <summary>
        /// True when masking Products with one of three flags gives exactly product. For example,
        /// Products = Wizteach|Blend gives true for Wizteach and false for Blend, and a product
        /// with several bits never matches.
        /// </summary>
        public bool CanBePermanentForProduct(Product product)
        {
            return (((Products & Product.Wizteach) == product) ||
                    ((Products & Product.JalmeriaStudio) == product) ||
                    ((Products & Product.JalmeriaInteract) == product));
        }
    }
}
