/*
 * Holds the settings for a Lorvator application as plain field classes for general, debug, culture
 * and path settings. The PathSettings and RootPaths constructors build folder paths under the
 * shared program-data, roaming, local and personal special folders. RootPaths can swap its root
 * folders and test whether a folder is writable by creating and deleting a probe file.
 * IterSortHashValue enumerates a Hashtable's keys in the order of their values.
 * SortHashTableValues is an IComparer for int values that it can be given to sort ascending or
 * descending.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections;
using System.Linq;

namespace Lorvator.ActionPoint
{
  public class GenericSettings
  {
    public bool   AutoUpdateUK;
    public string StandardsRecentFile;
    public string StandardsRecentID;
    public string CategoriesRecentFile;
  };
  public class DebugSettings
  {
    public bool   LogConnectShutdown;
  };
  public class ConnectPaths
  {
    public string SettingsPath;
    public string ParticipantsPath;
    public string ResultsPath;
    public string DownloadsPath;
    // Extended Directory Paths
    public string LicensesPath;
    public string ActivitiesPath;
    public string MediaPath;
    public string StylesPath;
    public string TemplatesPath;
  };

  public class PathSettings
  {
    public ConnectPaths ConnectPaths;
    public string       RuntimePath; 
    public string       InstallationPath;
    public string       SettingsPath; 
    public string       RemoteMapPath; 
    public string       HotKeyPath; 
    public string       LogPath;
    public string       UpdatePath;
    public string       StandardsPath;
    public string       ObjectivesPath; 
    public string       PresentationSettingsPath;
    public string       WizTeachPath;
    public string       FileDropPath;
    public string      TempPath;

    /// <summary>
    /// Only builds path strings and creates no directories. Shared content (activities, media,
    /// styles, templates, standards) goes under program data. Editor settings, remotes, results,
    /// licenses and downloads go under the roaming folder. Connect settings, hotkeys, objectives,
    /// updates and the file-drop root go under the local folder. RuntimePath, InstallationPath,
    /// LogPath, PresentationSettingsPath, WizTeachPath and ConnectPaths.ParticipantsPath are never
    /// assigned here and stay null.
    /// </summary>
    public PathSettings()
    {
      ConnectPaths = new ConnectPaths();
      string programDataPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Lorvator");
      string lorvatorConnectPath = Path.Combine(programDataPath, @"LorvatorConnect\InteractLiveEditor");
      //  Extended File Paths
      ConnectPaths.ActivitiesPath = Path.Combine(lorvatorConnectPath, @"Activities");
      ConnectPaths.MediaPath = Path.Combine(lorvatorConnectPath, @"Media");
      ConnectPaths.StylesPath = Path.Combine(lorvatorConnectPath, @"Styles");
      ConnectPaths.TemplatesPath = Path.Combine(lorvatorConnectPath, @"Templates");

      StandardsPath = Path.Combine(programDataPath, "Standards");

      string userDataPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Lorvator");
      SettingsPath = Path.Combine(userDataPath, @"LorvatorConnect\InteractLiveEditor");
      RemoteMapPath = Path.Combine(userDataPath, @"LorvatorConnect\Remotes");
      ConnectPaths.ResultsPath = Path.Combine(userDataPath, @"LorvatorConnect\ResultsManager");
      //  Extended File Paths
      ConnectPaths.LicensesPath = Path.Combine(userDataPath, @"LorvatorConnect\LicenseManager");

      // Downloads
      ConnectPaths.DownloadsPath = Path.Combine(userDataPath, @"Downloads");

      string localApplicationDataPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Lorvator");
      FileDropPath = localApplicationDataPath;

      ConnectPaths.SettingsPath = Path.Combine(localApplicationDataPath, "LorvatorConnect");
      HotKeyPath = Path.Combine(localApplicationDataPath, "Mappings");
      ObjectivesPath = Path.Combine(localApplicationDataPath, "Categories");
      UpdatePath = Path.Combine(localApplicationDataPath, "UpdatePackagaes");

      // TempPath sits under the user's Personal folder rather than the system temp folder, and
      // matches RootPaths.TempData.
      TempPath = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), @"Temp\Lorvator");
    }
  };

  public class CultureSettings
  {
    public string Culture;
  };

  public class RootPaths
  {
    public string ProgramData;
    public string UserData;
    public string MachineData;
    public string TempData;

    /// <summary>
    /// Uses the same four roots that PathSettings builds from, so the two agree until one of the
    /// Update methods changes a root here. Load and Save do nothing.
    /// </summary>
    public RootPaths()
    {
      ProgramData = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Lorvator");
      UserData = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Lorvator");
      MachineData = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Lorvator");
      TempData = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), @"Temp\Lorvator");
    }
    public void Load()
    {
    }
    public void Save()
    {
    }
    /// <summary>
    /// Returns true only when the directory exists and a new temp.tmp can be created, written and
    /// then deleted. CreateNew throws if temp.tmp already exists, so a leftover probe file makes
    /// the result false. Any exception during the probe also yields false.
    /// </summary>
    public static bool VerifyLocation(string path)
    {
      bool r = false;
      string fileName = Path.Combine(path, "temp.tmp");
      //First Make sure the driectory Exists:
      if (Directory.Exists(path))
      {
        //Create a new file and Mock-Write into the file
        try
        {
          using (FileStream mockFileOnSystem = new FileStream(fileName, FileMode.CreateNew, FileAccess.Write))
          {
            mockFileOnSystem.WriteByte(255);//Writes a single Hex/Binary value .. ex (11111111)
          }
          //Remove file from system and release (Ready for Delete)
          if (File.Exists(fileName))
          {
            File.Delete(fileName);
            r = true;
          }
        }
        catch (Exception)
        {
          r = false;
        }
      }
      return r;
    }
    /// <summary>
    /// Only replaces the stored root string. It neither verifies the new path nor recomputes any
    /// PathSettings values.
    /// </summary>
    public void UpdateProgramData(string newPath)
    {
      if (ProgramData != newPath)
      {
        ProgramData = newPath;
      }
    }
    public void UpdateUserData(string newPath)
    {
      if (UserData != newPath)
      {
        UserData = newPath;
      }
    }
    public void UpdateMachineData(string newPath)
    {
      if (MachineData != newPath)
      {
        MachineData = newPath;
      }
    }
  };

  /// <summary>
  /// None of the three properties has an initializer, so each is null until assigned.
  /// </summary>
  public class LorvatorSettings : ILorvatorSettings
  {
    public PathSettings PathSettings { get; set; }
    public CultureSettings CultureSettings { get; set; }
    public RootPaths RootPaths { get; set; }
  };

  public class IterSortHashValue : IEnumerable
  {
    /// <summary>
    /// Reads every key and sorts the whole set when it is constructed. Keys added or values changed
    /// in the hashtable afterwards are not reflected in this enumeration.
    /// </summary>
    internal class IterSortHashValueEnumerator : IEnumerator
    {
      private ArrayList items = new ArrayList();
      private int currentItem;

      internal IterSortHashValueEnumerator(Hashtable hashtable, IComparer comparer)
      {
        foreach (object key in hashtable.Keys)
        {
          SortHashValueItem item = new SortHashValueItem(hashtable, key, comparer);
          items.Add(item);
        }
        currentItem = -1;
        // ArrayList.Sort calls SortHashValueItem.CompareTo. For example, {a:3, b:1, c:2} with no
        // comparer yields the keys b, c, a. Keys with equal values come out in no guaranteed
        // order.
        items.Sort();              // Sort by the value.
      }

      public void Reset() { currentItem = -1; }

      /// <summary>
      /// Current is valid only after MoveNext has returned true. Before the first call the index is
      /// -1, so reading Current throws.
      /// </summary>
      public bool MoveNext()
      {
        currentItem++;
        if (currentItem == items.Count) return false; else return true;
      }
      public object Current
      {
        get
        {
          SortHashValueItem item = (SortHashValueItem)items[currentItem];
          return item.Key;
        }
      }
    }
    private Hashtable hashtable;
    private IComparer comparer;

    /// <summary>
    /// With no comparer, every value in the hashtable must implement IComparable, because CompareTo
    /// casts to it.
    /// </summary>
    public IterSortHashValue(Hashtable hashtable)
    {
      this.hashtable = hashtable;
    }
    public IterSortHashValue(Hashtable hashtable, IComparer comparer)
    {
      this.hashtable = hashtable;
      this.comparer = comparer;
    }
    public IEnumerator GetEnumerator()
    {
      return new IterSortHashValueEnumerator(hashtable, comparer);
    }
    internal class SortHashValueItem : IComparable
    {
      private Hashtable hashtable;
      private object key;
      private IComparer comparer;
      public SortHashValueItem(Hashtable hashtable, object key, IComparer comparer)
      {
        this.hashtable = hashtable;
        this.key = key;
        this.comparer = comparer;
      }
      public object Key { get { return key; } }
      /// <summary>
      /// Looks up both values at comparison time. It uses the supplied comparer if there is one;
      /// otherwise it casts this item's value to IComparable and compares it against the other
      /// value.
      /// </summary>
      public int CompareTo(object object2)
      {
        SortHashValueItem shvi = (SortHashValueItem)object2;
        object obj1 = hashtable[key];
        object obj2 = shvi.hashtable[shvi.key];
        if (comparer != null)
        {
          return comparer.Compare(obj1, obj2);
        }
        else
        {
          IComparable cmp = (IComparable)obj1;
          return cmp.CompareTo(obj2);
        }
      }
    }
  }

  public class SortHashTableValues : IComparer
  {
    private bool bAscending;

    public SortHashTableValues(bool Ascending)
    {
      this.bAscending = Ascending;
    }

    /// <summary>
    /// Unboxes both arguments to int, so the values must be boxed ints or the cast throws.
    /// Descending just swaps the signs: x=5, y=2 gives 1 when ascending and -1 when descending.
    /// </summary>
    public int Compare(object x, object y)
    {
      if (bAscending)
      {
        if ((int)x == (int)y) return 0;
        if ((int)x < (int)y) return -1;
        if ((int)x > (int)y) return 1;
      }
      else
      {
        if ((int)x == (int)y) return 0;
        if ((int)x < (int)y) return 1;
        if ((int)x > (int)y) return -1;
      }
      return 0; // this line will never be reached.
    }
  }
}
