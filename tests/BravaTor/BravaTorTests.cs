using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ActivationServer;
using BravaTor;
using BravaTor.DTO;
using BravaTor.Extensions;
using BravaTor.Interfaces;
using Xunit;
using ActivationCode = BravaTor.DTO.ActivationCode;

namespace Tests.BravaTorLicensing
{
    public class BravaTorTests
    {
        public class NoLicenseFileFetcher : ILicenseFetcher
        {
            public IList<LicenseCodes> GetLicenses() { return new List<LicenseCodes>(); }
            public IList<LicenseCodes> GetAccountLicenses(int accountId) { return new List<LicenseCodes>(); }
        }

        public class StandInUrlResolver : IOnlineActivationUrlResolver
        {
            public static string Url;
            public string Resolve() { return Url; }
        }

        [Fact]
        public void WithoutLicensesNoProductIsLicensed()
        {
            var manager = LicenseManagerFactory.GetLicenseManager<NoLicenseFileFetcher, HddSerialNumberUniqueKeyGenerator>();
            foreach (Product product in Enum.GetValues(typeof(Product)))
                Assert.Null(manager.HasLicense(product));
            Assert.False(manager.HasQvrLicense());
        }

        [Fact]
        public void ProductKeyWithBadChecksumIsRejected()
        {
            var error = Assert.Throws<InvalidDataException>(() => LicenseManagerFactory.GetProductKeyInstance().DecryptProductKey("1B00 0000 0000 0000"));
            Assert.Equal("Checksum does not match", error.Message);
        }

        [Fact]
        public void ActivationServerStandInRefusesAndHandsOutNoKey()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            StandInUrlResolver.Url = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var server = new ActivationServerStandIn();
            server.Start(StandInUrlResolver.Url);
            try
            {
                var online = LicenseManagerFactory.GetOnlineActivationInstance<StandInUrlResolver>();
                var result = online.Activate(new OnlineActivationContext { ProductKey = "1B00 0000 0000 0000", SerialNumber = "2700 0000 0000 0000 0000 0000 0000 0000" });
                Assert.Equal(ActivationStatus.NotValid, result.Status);
                Assert.Null(result.ActivationKey);
                var trial = online.CreateTrialProductKey(new OnlineCreateTrialProductKeyContext { Products = Product.Wizteach, ExpirationDays = 30 });
                Assert.Equal(ActivationStatus.NotValid, trial.Status);
                Assert.Null(trial.EncryptedProductKey);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void MergerGivesEachProductToTheLastLicenseCoveringIt()
        {
            var first = new License { ActivationCode = new ActivationCode { Topics = (long)(Product.Qvr5 | Product.Content) } };
            var second = new License { ActivationCode = new ActivationCode { Topics = (long)Product.Content } };
            var result = new LicenseMerger().Merge(new List<License> { first, second });
            Assert.Same(first, result.ProductLicenses[Product.Qvr5]);
            Assert.Same(second, result.ProductLicenses[Product.Content]);
            Assert.False(result.ProductLicenses.ContainsKey(Product.Wizteach));
            Assert.Equal(new[] { first }, result.ReplacedLicenses);
        }

        [Fact]
        public void FormatterSplitsAndJoinsKeyGroups()
        {
            var formatter = new ProductKeyFormatter();
            Assert.Equal("ABCD 1234 EF56 7890", formatter.AddSpacesToKey("ABCD1234EF567890"));
            Assert.Equal(new byte[] { 0xAB, 0xCD, 0x12, 0x34 }, formatter.ConvertToBytes("ab-cd 1234").ToArray());
            Assert.Equal("ABCD 1234", formatter.ConvertToString(new byte[] { 0xAB, 0xCD, 0x12, 0x34 }));
        }
    }
}
