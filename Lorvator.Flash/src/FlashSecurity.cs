/*
 * Writes Flash Player trust configuration files into the current user's ApplicationData
 * FlashPlayerTrust folder, so the product's local game pages and graph folder are listed there.
 * WriteCfgFiles creates the folder if needed and writes FlashAuthor.cfg only when it is absent. It
 * then rewrites two product-specific lists: one holds the four game HTML paths and the other the
 * FlashGraph folder, all resolved under FlashPath.AssemblyDirectory. Each step catches any
 * exception, shows a message box and stops, so a failure skips every later file.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Security.Permissions;
using Lorvator.Flash.ExternalInterface;

namespace Lorvator.Flash 
{
  /// <summary>
  /// Callers must hold full trust under code access security, and the class is visible to COM.
  /// </summary>
  [PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name="FullTrust"), System.Runtime.InteropServices.ComVisible(true)]
  public class FlashSecurity
  {
    /// <summary>
    /// Appended to the two trust-list file names, so each product name gets its own pair of files;
    /// for example, a name of Pro yields LorvatorFlashGamesTrustFiles_Pro.cfg.
    /// </summary>
    string productName = "";

    public FlashSecurity(string pProductName)
    {
      this.productName = pProductName;
    }
    
    public void WriteCfgFiles()
    {
      string appPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

      // <ApplicationData>\Macromedia\Flash Player\#Security\FlashPlayerTrust
      string lDirectory = Path.Combine(appPath, @"Macromedia\Flash Player\#Security\FlashPlayerTrust");
      if (!Directory.Exists(lDirectory))
      {
        try
        {
          Directory.CreateDirectory(lDirectory);
        }
        catch
        {
          MessageBox.Show("Cannot access FlashPlayerTrust - Please contact Lorvator.");
          return;
        }
      }

      // <ApplicationData>\Macromedia\Flash Player\#Security\FlashPlayerTrust\FlashAuthor.cfg
      string lFileNameFlashAuthor = Path.Combine(lDirectory, "FlashAuthor.cfg");
      // An existing FlashAuthor.cfg is left untouched, so any settings already in it are kept.
      if(!File.Exists(lFileNameFlashAuthor))
      {
        try
        {
          TextWriter textWriter = new StreamWriter(lFileNameFlashAuthor);
          textWriter.WriteLine("LocalSecurityPrompt=User");
          textWriter.Close();
        }
        catch
        {
          MessageBox.Show("Cannot access FlashPlayerTrust - Please contact Lorvator.");
          return;
        }
      }
            
      // <ApplicationData>\Macromedia\Flash Player\#Security\FlashPlayerTrust\LorvatorFlashGamesTrustFiles_<product>.cfg
      string lFileNameGames = Path.Combine(lDirectory, "LorvatorFlashGamesTrustFiles_" + this.productName + ".cfg");
      // StreamWriter replaces any earlier contents, so the game list is rewritten on each call,
      // with one absolute path per line.
      try
      {
        TextWriter textWriter = new StreamWriter(lFileNameGames);
        string pathFastTrack = Path.Combine(ExternalInterface.FlashPath.AssemblyDirectory, @"Games\FastTrack.html");
        string pathMissionToMars = Path.Combine(ExternalInterface.FlashPath.AssemblyDirectory, @"Games\MissionToMars.html");
        string pathBaseball = Path.Combine(ExternalInterface.FlashPath.AssemblyDirectory, @"Games\Baseball.html");
        string pathQuandary = Path.Combine(ExternalInterface.FlashPath.AssemblyDirectory, @"Games\Quandary.html");
        textWriter.WriteLine(pathFastTrack);
        textWriter.WriteLine(pathMissionToMars);
        textWriter.WriteLine(pathBaseball);
        textWriter.WriteLine(pathQuandary);
        textWriter.Close();
      }
      catch
      {
        MessageBox.Show("Cannot access FlashPlayerTrust - Please login as Administrator.");
        return;
      }

      // <ApplicationData>\Macromedia\Flash Player\#Security\FlashPlayerTrust\LorvatorFlashGraphTrustFiles_<product>.cfg
      string lFileNameGraph = Path.Combine(lDirectory, "LorvatorFlashGraphTrustFiles_" + this.productName + ".cfg");
      try
      {
        TextWriter textWriter = new StreamWriter(lFileNameGraph);
        // The trailing backslash kept by Path.Combine makes the entry name the FlashGraph folder
        // rather than a single file.
        string pathGraph = Path.Combine(FlashPath.AssemblyDirectory, @"FlashGraph\");
        textWriter.WriteLine(pathGraph);
        textWriter.Close();
      }
      catch
      {
        MessageBox.Show("Cannot access FlashPlayerTrust - Please login as Administrator.");
      }

    }

  }
}
