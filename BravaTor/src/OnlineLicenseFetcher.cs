/*
 * Declares OnlineLicenseFetcher as an ILicenseFetcher type the factory can bind.
 */
using BravaTor.DTO;
using BravaTor.Interfaces;

namespace BravaTor
{
    public class OnlineLicenseFetcher : ILicenseFetcher
    {
    }
}
