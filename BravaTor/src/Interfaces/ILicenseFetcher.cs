/*
 * Retrieves raw license code records, either all of them or those of one account.
 */
using BravaTor.DTO;
using System.Collections.Generic;

namespace BravaTor.Interfaces
{
    public interface ILicenseFetcher
    {
        IList<LicenseCodes> GetLicenses();
        IList<LicenseCodes> GetAccountLicenses(int accountId);
    }
}
