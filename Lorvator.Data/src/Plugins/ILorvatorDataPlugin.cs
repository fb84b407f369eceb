namespace Lorvator.Data.Plugins
{
	/// <summary>
	/// Imports and exports participant lists from files.
	/// </summary>
	public interface ILorvatorDataPlugin
	{
		/// <summary>
		/// Set-only, so the plugin can pick the display language for its texts.
		/// </summary>
		string Language { set; }

		string Name { get; }		
		string ToString();
		string Text { get; }

		string SelectedFile { get; }

		ParticipantList Import();
		ParticipantList Import(string filename);
		void Export(ParticipantList results);
		void Export(ParticipantList results, string filename);

		/// <summary>
		/// Returns a boolean that, if false, the UI should remove that plugin from the list
		/// </summary>
		bool CanExport { get; }
		bool CanImport { get; }
	}
}
