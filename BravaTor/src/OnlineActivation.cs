/*
 * Calls a licensing REST service through RestSharp. Each call gets the base URL from the injected
 * resolver, builds a new RestClient, posts a JSON body from a private request class, and reads the
 * reply into a private result class. A reply with ResponseStatus.Error or no data becomes
 * ActivationStatus.Failure rather than an exception. The upgrade and migration methods chain
 * steps: they get a new product key from the service, generate a serial number for it locally,
 * then call Activate with the pair and return that outcome, with the key given back through a ref
 * parameter.
 */
using System;
using RestSharp;
using BravaTor.DTO;
using BravaTor.Interfaces;

namespace BravaTor
{
	public class OnlineActivation : IOnlineActivation
	{
		/// <summary>
		/// Resolved again on every call, so each request uses whatever base URL the resolver gives
		/// at that moment.
		/// </summary>
		private readonly IOnlineActivationUrlResolver _onlineActivationUrlResolver;

		// jsons for sending

		private class ActivateJson
		{
			#region properties

			/// <summary>
			/// Request body for the activate, deactivate and status calls; all three copy these
			/// fields from the context.
			/// </summary>
			public string productKey { get; set; }
			public string serialNumber { get; set; }
			public string ipAddress { get; set; }

			#endregion
		}

		// jsons for receiving

		private class ActivationResult
		{
			#region properties
			/// <summary>
			/// Reply shape for the activate and status calls; GetActivationStatus copies only
			/// message and status from it.
			/// </summary>
			public string activationKey { get; set; }
			public string message { get; set; }
			public ActivationStatus status { get; set; }
			public string licensedTo { get; set; }
			public bool isJalmeriaStudioLite { get; set; }
			public bool allow3rdPartyHardware { get; set; }

			#endregion
		}

		private class DeactivateJson
		{
			#region properties
			public string activationKey { get; set; }
			#endregion
		}

		private class DeactivateResult
		{
			#region properties

			/// <summary>
			/// Deactivate reads only this status from the reply.
			/// </summary>
			public ActivationStatus status { get; set; }

			#endregion
		}

		private class CreateTrialProductKeyJson
		{
			#region properties

			/// <summary>
			/// Trial key request body; products is sent as the text of context.Products.ToString().
			/// </summary>
			public string description { get; set; }
			public int expirationDays { get; set; }
			public string products { get; set; }
			public int numberActivations { get; set; }
			public int partnerId { get; set; }
			public string uniqueValue { get; set; }

			#endregion
		}

		private class CreateTrialProductKeyResult
		{
			#region properties

			public string encryptedProductKey { get; set; }
			public string message { get; set; }
			public ActivationStatus status { get; set; }

			#endregion
		}

		private class UpgradeWT3LicenseJson
		{
			#region properties
			/// <summary>
			/// Upgrade request body; UpgradeWT3License fills only email and key1.
			/// </summary>
			public string email { get; set; }
			public string key1 { get; set; }
			public string firstName { get; set; }
			public string lastName { get; set; }
			#endregion
		}

		private class WT3LicenseUpgradeResult
		{
			#region properties
			/// <summary>
			/// A status of 1 is treated as failure; productKey carries the new key that the next
			/// steps use.
			/// </summary>
			public int status { get; set; }
			public string productKey { get; set; }
            #endregion

        }
        private class MigrateNalpeironLicenseJson
        {
            #region properties
            /// <summary>
            /// Migration request body; products is sent as an unsigned 64-bit number taken from the
            /// context.
            /// </summary>
            public ulong products { get; set; }
            public string nalpeironLicenseCode { get; set; }
            public string computerID { get; set; }
            public int expireDaysLeft { get; set; }
            public string licensedTo { get; set; }
            public bool isJalmeriaStudioLite { get; set; }
            public bool allow3rdPartyHardware { get; set; }
            #endregion
        }
        private class NalpeironLicenseMigrationResult
        {
            #region properties
            /// <summary>
            /// Read like the upgrade reply: status 1 is failure, and productKey is the key that
            /// gets a serial number and is then activated.
            /// </summary>
            public int status { get; set; }
            public string productKey { get; set; }
            #endregion
        }
        public OnlineActivation(IOnlineActivationUrlResolver onlineActivationUrlResolver)
		{
			_onlineActivationUrlResolver = onlineActivationUrlResolver;
		}

		/// <summary>
		/// Sends product key, serial number and IP address. On success every reply field is copied
		/// into the result; otherwise only Status is set to Failure and the other fields keep their
		/// defaults.
		/// </summary>
		public OnlineActivationResult Activate(OnlineActivationContext context)
		{
			var url = _onlineActivationUrlResolver.Resolve();
			var client = new RestClient { BaseUrl = new Uri(url) };
            var request = new RestRequest("api/activation/activate", Method.POST) { RequestFormat = DataFormat.Json };
            var activateJson = new ActivateJson
            {
                productKey = context.ProductKey,
                serialNumber = context.SerialNumber,
                ipAddress = context.IpAddress
            };
            request.AddBody(activateJson);
			var result = client.Execute<ActivationResult>(request);

			var onlineActivationResult = new OnlineActivationResult();

			// A reply that cannot be read into ActivationResult leaves Data null, which also leads
			// to Failure.
			if (result.ResponseStatus != ResponseStatus.Error && result.Data != null)
			{
				onlineActivationResult.ActivationKey = result.Data.activationKey;
				onlineActivationResult.Message = result.Data.message;
				onlineActivationResult.Status = result.Data.status;
				onlineActivationResult.LicensedTo = result.Data.licensedTo;
				onlineActivationResult.IsJalmeriaStudioLite = result.Data.isJalmeriaStudioLite;
				onlineActivationResult.Allow3rdPartyHardware = result.Data.allow3rdPartyHardware;
			}
			else
			{
				onlineActivationResult.Status = ActivationStatus.Failure;
			}
			return onlineActivationResult;
		}

		/// <summary>
		/// Posts the same body as Activate to the deactivate endpoint and returns only the status.
		/// </summary>
		public OnlineDeactivateResult Deactivate(OnlineActivationContext context)
		{
			var url = _onlineActivationUrlResolver.Resolve();
			var client = new RestClient { BaseUrl = new Uri(url) };
            var request = new RestRequest("api/activation/deactivate", Method.POST) { RequestFormat = DataFormat.Json };
            var deactivateJson = new ActivateJson
            {
                productKey = context.ProductKey,
                serialNumber = context.SerialNumber,
                ipAddress = context.IpAddress
            };

            request.AddBody(deactivateJson);
			var result = client.Execute<DeactivateResult>(request);

			var onlineDeactivateResult = new OnlineDeactivateResult();

			if (result.ResponseStatus != ResponseStatus.Error && result.Data != null)
			{
				onlineDeactivateResult.Status = result.Data.status;
			}
			else
			{
				onlineDeactivateResult.Status = ActivationStatus.Failure;
			}
			return onlineDeactivateResult;
		}

        /// <summary>
        /// Uses the activate body and reply shapes on the status endpoint; on failure the message
        /// is also set to "Error".
        /// </summary>
        public OnlineActivationResult GetActivationStatus(OnlineActivationContext context)
        {
            var url = _onlineActivationUrlResolver.Resolve();
            var client = new RestClient { BaseUrl = new Uri(url) };
            var request = new RestRequest("api/activation/getActivationStatus", Method.POST) { RequestFormat = DataFormat.Json };
            var activateJson = new ActivateJson
            {
                productKey = context.ProductKey,
                serialNumber = context.SerialNumber,
                ipAddress = context.IpAddress
            };
            request.AddBody(activateJson);
            var result = client.Execute<ActivationResult>(request);

            var onlineActivationResult = new OnlineActivationResult();

            if (result.ResponseStatus != ResponseStatus.Error && result.Data != null)
            {
                onlineActivationResult.Message = result.Data.message;
                onlineActivationResult.Status = result.Data.status;
            }
            else
            {
                onlineActivationResult.Message = "Error";
                onlineActivationResult.Status = ActivationStatus.Failure;
            }
            return onlineActivationResult;
        }

        /// <summary>
        /// Asks the service for a trial product key; on success the encrypted key, message and
        /// status are returned.
        /// </summary>
        public OnlineCreateTrialProductKeyResult CreateTrialProductKey(OnlineCreateTrialProductKeyContext context)
		{
			var url = _onlineActivationUrlResolver.Resolve();
			var client = new RestClient { BaseUrl = new Uri(url) };
			var request = new RestRequest("api/activation/createtrialproductkey", Method.POST) { RequestFormat = DataFormat.Json };
			var createTrialProductKeyJson = new CreateTrialProductKeyJson
			{
				description = context.Description,
				products = context.Products.ToString(),
				numberActivations = context.NumberActivations,
				partnerId = context.PartnerId,
				expirationDays = context.ExpirationDays,
				uniqueValue = context.UniqueValue
			};

			request.AddBody(createTrialProductKeyJson);
			var result = client.Execute<CreateTrialProductKeyResult>(request);

			var onlineCreateTrialProductKeyResult = new OnlineCreateTrialProductKeyResult();

			if (result.ResponseStatus != ResponseStatus.Error && result.Data != null)
			{
				onlineCreateTrialProductKeyResult.EncryptedProductKey = result.Data.encryptedProductKey;
				onlineCreateTrialProductKeyResult.Message = result.Data.message;
				onlineCreateTrialProductKeyResult.Status = result.Data.status;
			}
			else
			{
				onlineCreateTrialProductKeyResult.Status = ActivationStatus.Failure;
			}
			return onlineCreateTrialProductKeyResult;
		}

		/// <summary>
		/// Runs three steps, and each can end in a Failure result: the service issues a product
		/// key, a serial number is generated locally from it, and Activate is called with the pair.
		/// On an early failure newProductKey is not assigned, so the caller's variable keeps its
		/// value.
		/// </summary>
		public OnlineActivationResult UpgradeWT3License(UpgradeWizTeach3LicenseContext context, ref string newProductKey)
		{
			var url = _onlineActivationUrlResolver.Resolve();
			var client = new RestClient { BaseUrl = new Uri(url) };
			var request = new RestRequest("api/wizteach/licenseupgrade", Method.POST) { RequestFormat = DataFormat.Json };
			var upgradeWT3LicenseJson = new UpgradeWT3LicenseJson
			{
				email = context.Email,
				key1 = context.WT3Key,
			};
			request.AddBody(upgradeWT3LicenseJson);
			var result = client.Execute<WT3LicenseUpgradeResult>(request);
			// A null response, missing data or status 1 counts as failure here; any other status
			// goes on to serial number generation.
			if (result == null || result.Data == null || result.Data.status == 1)
			{
				return new OnlineActivationResult { ActivationKey = null, Message = "WT3 upgrade failed", Status = ActivationStatus.Failure };
			}

			// A separate kernel builds the serial number service with
			// HddSerialNumberUniqueKeyGenerator, apart from this instance's own dependencies.
			var serialNumber = LicenseManagerFactory.GetSerialNumberInstance<HddSerialNumberUniqueKeyGenerator>();
			var createdSerialNumberObj = serialNumber.GenerateSerialNumber(result.Data.productKey);
			// An empty or whitespace serial number key ends the upgrade with Failure before
			// anything is activated.
			if (createdSerialNumberObj == null || string.IsNullOrEmpty(createdSerialNumberObj.SerialNumberKey.Trim()))
			{
				return new OnlineActivationResult { ActivationKey = null, Message = "WT3 upgrade failed", Status = ActivationStatus.Failure };
			}

			// No IP address is set in this context; the result of Activate, success or failure, is
			// what the caller receives.
			var activationResult = Activate(new OnlineActivationContext { SerialNumber = createdSerialNumberObj.SerialNumberKey, ProductKey = result.Data.productKey });

			// Assigned even when Activate reports Failure, so the caller still gets the key the
			// service issued.
			newProductKey = result.Data.productKey;

			return activationResult;
        }

        /// <summary>
        /// Follows the same three-step flow as UpgradeWT3License, but against the migration
        /// endpoint, and sends the existing license details taken from the context.
        /// </summary>
        public OnlineActivationResult MigrateNalpeironLicense(MigrateNalpeironLicenseContext context, ref string newProductKey)
        {
            var url = _onlineActivationUrlResolver.Resolve();
            var client = new RestClient { BaseUrl = new Uri(url) };
            var request = new RestRequest("api/mimiostudio/licensemigration", Method.POST) { RequestFormat = DataFormat.Json };

            var migrateNalpeironLicenseJson = new MigrateNalpeironLicenseJson
            {
                products = context.Products,
                nalpeironLicenseCode = context.NalpeironLicenseCode,
                computerID = context.ComputerID,
                expireDaysLeft = context.ExpireDaysLeft,
                licensedTo = context.LicensedTo,
                isJalmeriaStudioLite = context.IsJalmeriaStudioLite,
                allow3rdPartyHardware = context.Allow3rdPartyHardware
            };
            request.AddBody(migrateNalpeironLicenseJson);
            var result = client.Execute<NalpeironLicenseMigrationResult>(request);
            // Same failure rule as the upgrade: a null response, no data, or status 1.
            if (result == null || result.Data == null || result.Data.status == 1)
            {
                return new OnlineActivationResult { ActivationKey = null, Message = "Nalpeiron license migration failed", Status = ActivationStatus.Failure };
            }

            var serialNumber = LicenseManagerFactory.GetSerialNumberInstance<HddSerialNumberUniqueKeyGenerator>();
            var createdSerialNumberObj = serialNumber.GenerateSerialNumber(result.Data.productKey);
            if (createdSerialNumberObj == null || string.IsNullOrEmpty(createdSerialNumberObj.SerialNumberKey.Trim()))
            {
                return new OnlineActivationResult { ActivationKey = null, Message = "Nalpeiron license migration failed", Status = ActivationStatus.Failure };
            }

            var activationResult = Activate(new OnlineActivationContext { SerialNumber = createdSerialNumberObj.SerialNumberKey, ProductKey = result.Data.productKey });

            // As in the upgrade, the new key is handed back whatever Activate returned.
            newProductKey = result.Data.productKey;

            return activationResult;
        }
}
}
