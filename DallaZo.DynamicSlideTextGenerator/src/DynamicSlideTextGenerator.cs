/*
 * Produces slide text: it reads the state and a Common Core preference from the default connect
 * settings, looks up category names and standards text by GUID string, and passes state queries to
 * Helpers. Category and standards files are cached in fields and reused until a different file
 * name is requested. Lookups log exceptions through Trace and return an empty string instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Lorvator.Standards;
using Lorvator.Utility;

namespace DallaZo
{
    public class DynamicSlideTextGenerator
    {
        XmlStandard standardsFile = null;
        CategoryFile cf = null;
       
        public string GetCurrentState()
        {
            // Settings are read from the default file on every call; nothing is cached.
            ConnectSettings cs = ConnectSettings.FromDefaultFile();
            return cs.State;
        }

        public bool PreferCommonCoreStandards()
        {
            ConnectSettings cs = ConnectSettings.FromDefaultFile();
            return cs.PreferCommonCoreStandards;
        }

        public string GetCategory(string categoryFileName, string categoryID)
        {
            string category = string.Empty;
            try
            {
                // Reopens only when no file is cached or a different file name is requested.
                if (cf == null || cf.Filename != categoryFileName)
                {
                    cf = new CategoryFile(categoryFileName);
                }
                // A malformed ID throws here; the catch below logs it and an empty string is
                // returned.
                Guid gCategoryID = new Guid(categoryID);
                category = cf[gCategoryID];
            }
            catch (Exception ex)
            {                
                Trace.WriteLine(ex);
            }
            
            return category;
        }

        public String GetStandardsTextForID(String standardsFileName, String standardsID)
        {
            String standardsText = String.Empty;
            try
            {
                // A standards file that failed to load is also reopened, so a failed load is
                // retried on every call.
                if (standardsFile == null || standardsFile.GetStandardFile().FileName != standardsFileName || !standardsFile.Loaded)
                {
                    standardsFile = new XmlStandard(standardsFileName);
                }
                if (!standardsFile.Loaded)
                {
                    return String.Empty;
                }
                // An invalid ID or an unknown topic gives an empty string without throwing.
                if (Helpers.IsValidGuid(standardsID))
                {
                    Guid guidStandardsID = new Guid(standardsID);
                    TopicNode t = standardsFile[guidStandardsID];
                    if (t != null)
                    {
                        standardsText = t.Text;
                    }
                }                
            }
            catch (Exception ex)
            {                
                Trace.WriteLine(ex);
            }
            
            return standardsText;
        }

        public string GetStatesAbbreviation(string state)
        {
            return Helpers.GetStatesAbbreviation(state);
        }

        public List<string> GetStates()
        {
            return Helpers.States;
        }
    }
}
