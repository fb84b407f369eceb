using Lorvator.Languages;

namespace Lorvator.ActionPoint.Forms
{
    /// <summary>
    /// Ids of the texts PresentationSetup passes to ReadCsv.GetStringID. Where Strings already holds the
    /// text the id is taken from it; the others have their own rows in Languages\languages.csv.
    /// </summary>
    internal static class StringID
    {
        public const int Presentation_Setup = (int)Strings.Label.PresentationSetup;
        public const int AutoSave = (int)Strings.Action.AutoSave;
        public const int AdvancedSettings = (int)Strings.Label.AdvancedSettings;
        public const int General = (int)Strings.Label.General;
        public const int Tab1 = (int)Strings.Label.Session;
        public const int Charts = (int)Strings.ChartOptions.Chart;
        public const int Synaptiqs_Question = (int)Strings.Label.Question;
        public const int OK = (int)Strings.Action.OK;
        public const int Cancel = (int)Strings.Action.Cancel;
        public const int AddClassOrQuizDropDown = (int)Strings.Label.ParticipantList;
        public const int ResultsOptionsDropDown = (int)Strings.Label.ResultsFile;
        public const int File = (int)Strings.Label.File;
        public const int PresentationTypeLabelText = (int)Strings.Label.PRESENTATIONTYPE;
        public const int GameSettingButton = (int)Strings.HTMLLabel.GameSettings;
        public const int GlobalSettings = (int)Strings.Label.GenericSettings;
        public const int ActivateFeedbackCheckBox = (int)Strings.Options.RightWrongFeedback;
        public const int AllowChangeAnsCheckBox = (int)Strings.Options.AllowChangeAnswers;
        public const int LabelTimer = (int)Strings.Label.Timer;
        public const int BeginSession = (int)Strings.Label.LoginSettings;
        public const int RequireLoginCheckBox = (int)Strings.Options.UseLogin;
        public const int AltLoginScreen = (int)Strings.Options.ShowLoginScreen;
        public const int AddParticipants = (int)Strings.Options.AddAndAllow;
        public const int NoLoginAfter = (int)Strings.Label.DenyLogin;
        public const int Minutes = (int)Strings.Label.Minutes;
        public const int Hosts = (int)Strings.Label.Host;
        public const int SessionIDModeSingle = 1205;
        public const int SessionIDHelpLabel = 1206;
        public const int DeviceIndex = 1207;
        public const int PartitionID = 1208;
        public const int SessionID = (int)Strings.Label.SessionID;
        public const int ChartSettingsTitle = (int)Strings.ChartOptions.ChartSettings;
        public const int ChkShowAnswerInChartText = (int)Strings.Options.ShowAnswerOnChart;
        public const int ChkBackgroundFilenameText = (int)Strings.Label.ChartBackground;
        public const int GraphLabelText = (int)Strings.Label.ShowGraphAs;
        public const int BtnSelectGraphText = (int)Strings.Label.SelectGraph;
        public const int GroupBox6Title = (int)Strings.Label.QuestionSettings;
        public const int ChkQuestion_PresentWith = 1209;
        public const int ChkQuestion_PreAssessment = (int)Strings.Label.PreAssessment;
        public const int ChkQuestion_PostAssessment = (int)Strings.Label.PostAssessment;
        public const int ChkQuestion_Regenerate = (int)Strings.Label.RegenerateQuestions;
        public const int LblQuestion_HowMany = (int)Strings.Label.NumberOfQuestions;
        public const int LblQuestion_Target = 1210;
        public const int GlobalTimerOnlyCommon = (int)Strings.Options.NoTimer;
        public const int GlobalTimer = (int)Strings.Options.UseTimeFromSlides;
        public const int LoginLimitsTime = (int)Strings.Options.UseGlobalTimer;
        public const int ImportPresentationSettings = (int)Strings.Action.LoadPresentationSettings;
        public const int ExportPresentationSettings = (int)Strings.Label.SavePresentationSettings;
        public const int ActionpointOnline = (int)Strings.Label.APOSettings;
        public const int BrowseClassList = (int)Strings.Action.BrowseParticipants;
        public const int AnonymousMenu = (int)Strings.Label.Anonymous;
        public const int FormingList = (int)Strings.Options.SelfFormingList;
        public const int NotSave = (int)Strings.Label.DoNotSave;
        public const int BrowseForResults = (int)Strings.Action.BrowseSave;
        public const int PresentationTypeGame = (int)Strings.Options.Game;
        public const int PresentationTypeEmbedded = 1211;
        public const int PresentationTypeGC = 1212;
        public const int PresentationTypePlain = (int)Strings.Options.SelfPaced;
        public const int PresentationTypeAutoPilot = (int)Strings.Options.AutoPilot;
        public const int Error = (int)Strings.Error.Error;
        public const int ErrorMsgStringAnonymousClassSize = (int)Strings.Request.RQ_ANONYMOUS_16K_ACCUMULATOR_WARNING;
        public const int Setup_BrowsePlease = (int)Strings.Request.ParticipantList;
        public const int Setup_FileNotFind = (int)Strings.Error.FileNotFoundErrorMessage;
        public const int Setup_WrongDirectory = (int)Strings.Error.InvalidPath;
        public const int Setup_WrongAutoSaveDirectory = (int)Strings.Request.ValidSaveLocation;
        public const int FileAlreadyExist = (int)Strings.Warning.OverwriteResult;
        public const int AutoSaveLocationDescription = (int)Strings.Request.SelectResultsFolder;
        public const int SessionIDMode = 1213;
        public const int SessionIDModePartition = 1214;
    }
}
