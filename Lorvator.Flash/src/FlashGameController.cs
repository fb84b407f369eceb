/*
 * Drives one Flash game window: the constructor creates the frmFlashGameWeb form, places it on the
 * given screen and hooks its two events, and the public methods then either change the form's
 * visibility and top-most state or build an XML command with FlashGames and pass its OuterXml to
 * SendFlashCommand. Game and trace events raised by the form are re-raised with this controller as
 * sender, so callers subscribe here rather than to the form. Close ends the form through DoClose
 * and drops the reference, so it belongs at the end of the controller's use.
 */
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Generic;

using Lorvator.Data;
using Lorvator.Languages;
using Lorvator.Flash.Games.Html;
using Lorvator.Flash.ExternalInterface;

namespace Lorvator.Flash
{
  public class FlashGameController
	{
    frmFlashGameWeb myFlashGame;

    /// <summary>
    /// Set to true by LoadFlashGameHtml; otherwise changed only through the IsFlashGameOn setter.
    /// </summary>
    private bool isFlashGameOn = false;
    public bool IsFlashGameVisible { get { return myFlashGame.Visible; } }

    public bool IsFlashGameOn { get { return isFlashGameOn; } set { isFlashGameOn = value; } }

    /// <summary>
    /// Only stored for callers; nothing in this class reads it.
    /// </summary>
    private bool isRemoteEvent = false;
    public bool IsRemoteEvent { get { return isRemoteEvent; } set { isRemoteEvent = value; } }
    public frmFlashGameWeb FlashGameWindow { get { return myFlashGame; } }
    public FlashGameController(Screen clientScreen)
    {
      // Localize Flash Game text in frmFlashGameWeb Constructor
      myFlashGame = new frmFlashGameWeb(ReadCsv.SharedLocalizer);

      // With no screen given, the form keeps its default start position; otherwise it opens at the
      // top-left corner of that screen's bounds, which places it on the chosen monitor.
      if (clientScreen != null )
      {
        myFlashGame.StartPosition = FormStartPosition.Manual;
        myFlashGame.Location = clientScreen.Bounds.Location;
      }
      
      myFlashGame.TopMost = true;

      myFlashGame.FlashGameEvent += new frmFlashGameWeb.FlashGameEventHandler(myFlashGame_FlashGameEvent);
      myFlashGame.FlashGameTraceEvent += new frmFlashGameWeb.FlashGameTraceEventHandler(myFlashGame_FlashGameTraceEvent);
    } // FlashGameController method

    /// <summary>
    /// Sends the setup command built from the class, activity, question count, participants, topics
    /// and options; the form's visibility is not changed here.
    /// </summary>
    public void SetupFlashGame(FlashPlayMode pMode, string pClassName, string pActivityName,
      int pNumQuestions, Hashtable pFlashParticipantsTable, QuandaryTopicsStore pQuandaryTopicsStore,
      GameOptions pGameOptions)
    {
      FlashGames fg = new FlashGames();
      XmlDocument xmlDoc = fg.CreateSetupGameXml(pMode, pClassName, pActivityName,
        pNumQuestions, pFlashParticipantsTable, pQuandaryTopicsStore, pGameOptions);

      myFlashGame.SendFlashCommand(xmlDoc.OuterXml);
    } // SetupFlashGame method
    
    public void LoadFlashGameHtml(string path, string pFileNameResult)
    {
      isFlashGameOn = true;

      // ShowOnLoad is checked before and after LoadHtml, so the form becomes visible before the
      // page loads and is activated only once LoadHtml returns.
      if (myFlashGame.ShowOnLoad)
        myFlashGame.Visible = true;

      myFlashGame.LoadHtml(path);

      if (myFlashGame.ShowOnLoad)
        myFlashGame.Activate();
    }


    public void UnloadFlashGameHtml()
    {
      myFlashGame.UnLoadHtml();
    }


    public void ShowFlashGame(bool pValue)
    {
      myFlashGame.Visible = pValue;
    }


    public void ShowFlashGameTopMost(bool pValue)
    {
      myFlashGame.TopMost = pValue;
    } // ShowFlashGameTopMost method

    
    /// <summary>
    /// Unlike the bool overload, this one sends the current-question command built from the top
    /// list and the form's GameXmlFolder, then shows and focuses the form.
    /// </summary>
    public void ShowFlashGame(int pQuestionNumber, int pScoringOption, List<ParticipantGamePoints> pTop100_GameList)
    {
      FlashGames fg = new FlashGames();
      XmlDocument xmlDoc = fg.CreateRespondToCurrentQuestionXml(pQuestionNumber, pTop100_GameList, myFlashGame.GameXmlFolder);

      myFlashGame.SendFlashCommand(xmlDoc.OuterXml);

      myFlashGame.Visible = true;
      myFlashGame.Activate();
    } // ShowFlashGame method
    public delegate void FlashGameEventHandler(object sender, FlashEventArgs e);
    public event FlashGameEventHandler FlashGameEvent;
    protected virtual void OnFlashGameEvent(FlashEventArgs e)
    {
      // The null check skips raising when nobody has subscribed.
      if (FlashGameEvent != null)
        FlashGameEvent(this, e);
    }
    /// <summary>
    /// Relays the form's event so subscribers see the controller as sender.
    /// </summary>
    private void myFlashGame_FlashGameEvent(object sender, FlashEventArgs e)
    {
      OnFlashGameEvent(e);
    }

    public delegate void FlashGameTraceEventHandler(object sender, string e);
    public event FlashGameTraceEventHandler FlashGameTraceEvent;
    protected virtual void OnFlashGameTraceEvent(string e)
    {
      if (FlashGameTraceEvent != null)
        FlashGameTraceEvent(this, e);
    }
    private void myFlashGame_FlashGameTraceEvent(object sender, string e)
    {
      OnFlashGameTraceEvent(e);
    }
    
    /// <summary>
    /// Passes the string to the form unchanged; no XML is built here.
    /// </summary>
    public void FlashGameSendInstructorRemote(string pValue)
		{
			myFlashGame.SendFlashCommand(pValue);
		}

    /// <summary>
    /// Sends the quit command built with false, then hides the form; the HTML stays loaded until
    /// UnloadFlashGameHtml is called.
    /// </summary>
    public void StopFlashGame()
    {
      FlashGames fg = new FlashGames();
      XmlDocument xmlDoc = fg.CreateQuitXml(false);
      myFlashGame.SendFlashCommand(xmlDoc.OuterXml);

      myFlashGame.Visible = false;
    } // StopFlashGame method

    public void Close()
    {
      // The null check makes any later Close call do nothing.
      if (myFlashGame != null)
      {
        myFlashGame.DoClose();
        myFlashGame = null;
      }
    } // Close method


  } // FlashGameController class



}
