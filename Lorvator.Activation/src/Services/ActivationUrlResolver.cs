/*
 * Reads the activation API URL from the default connect settings file, with
 * Lorvator.IO.IO.CreateDirectories turned off only while that file is read.
 */
using Lorvator.Utility;
using BravaTor.Interfaces;

namespace Lorvator.Activation.Services
{
    public class ActivationUrlResolver : IOnlineActivationUrlResolver
    {
        public string Resolve()
        { 
			Lorvator.IO.IO.CreateDirectories = false;
			ConnectSettings settings = ConnectSettings.FromDefaultFile();
			Lorvator.IO.IO.CreateDirectories = true;

			return settings.ActivationApiUrl;
        }
    }
}
