using System;
using System.Collections.Generic;
using Lorvator.Remotes;

namespace Lorvator.Data.Plugins
{
	public interface ILorvatorServicePlugin
	{		
		/// <summary>
		/// GUID This is is required for all Service Plugins
		/// </summary>
		Guid PluginID { get; }

		/// <summary>
		/// Service Name, Required for all Service Plugins
		/// </summary>
		string Name { get; }

		string ToString();

		/// <summary>
		/// Login to this Distance Learning System = Optional
		/// </summary>
		bool Login();

		/// <summary>
		/// Shows whether Login has succeeded.
		/// </summary>
		bool IsLoggedIn { get; }


		/// <summary>
		/// Provides ability for plugin to retrieve a list of classes - Optional
		/// If HasClasses is set to False, then classes do not apply to this 
		/// service plugin - Required
		/// </summary>
		Dictionary<string, string> GetClasses();


		/// <summary>
		/// Provides ability for plugin to retrieve a list of assignments for a 
		/// specific class - Optional
		/// If HasResults and HasClasses are set to False, 
		/// then assignments do not apply to this 
		/// service plugin - Required
		/// </summary>
		/// <param name="classID">GUID of a class</param>
		Dictionary<string, string> GetAssignments(string classID);

		/// <summary>
		/// Provides ability for plugin to submit results. - Required
		/// 
		/// </summary>
		/// <param name="results">Particpant List - this can also be an aggregate list</param>
		/// <returns>true in the event of a success</returns>
		bool SubmitResults(ParticipantList results);
		/// <summary>
		/// Gets the participant list for one assignment of one class.
		/// </summary>
		ParticipantList GetParticipantList(string classID, string assignmentID);

        /// <summary>
        /// Boolean value for whether service plugin HasConfigurationOptions
        /// </summary>
        /// <returns>returns a bool about the presence of configure options for the plugin</returns>
        bool HasConfigurePlugin();

        /// <summary>
        /// Opens configuration dialog for the plugin
        /// </summary>
        /// <returns>returns a bool about the success of the configuration dialog</returns>
        bool ConfigurePlugin();
		
		/// <summary>
		/// Default Path to save results to. Used when Login fails.
		/// </summary>
		string DefaultLocalPath { get; }

        /// <summary>
        /// Gets a boolean value identifying whether the plugin can resume a self paced presentation from the service that the plugin implements
        /// </summary>
        bool CanResumeSelfPacedPresentation { get; }
    }

	/// <summary>
	/// Extension that states whether classes and results apply to this service. When they do not,
	/// GetClasses and GetAssignments are not relevant.
	/// </summary>
	public interface ILorvatorServicePlugin2 : ILorvatorServicePlugin
	{
		/// <summary>
		/// Boolean value for whether service plugin HasClasses
		/// </summary>
		bool HasClasses { get;  }

		bool HasResults { get; }
	}
}
