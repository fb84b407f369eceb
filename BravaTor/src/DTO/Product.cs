/*
 * Bit flags for licensed products and features, combined with | and tested with &. Each member is
 * a distinct power of two, and the underlying type is long because the last members go beyond the
 * int range.
 */
using System;

namespace BravaTor.DTO
{
    [Flags]
    public enum Product : long
    {
        /// <summary>
        /// The lowest flag is 1, so there is no zero member, and default(Product) matches no name.
        /// </summary>
        Unknown = 1,
        Qvr5 = 2,
        Qvr40 = 4,
        Qvr100 = 8,
        Qvr250 = 16,
        Qvr500 = 32,
        Qvr1000 = 64,
        Collab5 = 128,
        Collab40 = 256,
        Collab100 = 512,
        Collab250 = 1024,
        Collab500 = 2048,
        Collab1000 = 4096,
        Content = 8192,
        Qtopia = 16384,
        Wizteach = 32768,
        Blend = 65536,
        PremiumLessons = 131072,
        Ximbus = 262144,
        PermanentLocalApplicationLicense = 524288,
        JalmeriaInteract = 1048576, 
        GameZones = 2097152,
        JalmeriaStudio = 4194304,
        JalmeriaMobile = 8388608,
        Trial = 16777216,
        JalmeriaConnectBasic = 33554432,
        JalmeriaConnectPremier = 67108864, 
        JalmeriaConnectPro = 134217728,
        JalmeriaConnectEnterprise = 268435456,
        JalmeriaConnectLimited = 536870912,
        JalmeriaConnectBasicAfterOneYear = 1073741824,
        QCreatePremium_2010 = 2147483648,
        TeacherOnly = 4294967296,
        TreasureHuntTeacher = 8589934592,
        JalmeriaViewImport = 17179869184
    }
}
