/*
 * Contract for the presentation toolbar. It covers a button mask, a buzz-in grid, a timer driven
 * by set, run, pause, resume, stop, show and hide calls, participant totals and result display.
 */
using System;
using Lorvator.Data;

namespace Lorvator.ActionPoint
{
    public interface ILorvatorToolbar
    {
        Lorvator.ActionPoint.Forms.PopUps.LorvatorToolBarButton ButtonMask { get; set;}
        Lorvator.ActionPoint.Forms.PopUps.BuzzInGrid BuzzInGrid { get; }
        void Clear();
        void Hide();
        void Show();
        bool IsDisposed { get; }
        /// <summary>
        /// Invoke, Handle, IsHandleCreated and CreateControl match the Windows Forms Control
        /// members of the same names.
        /// </summary>
        object Invoke(Delegate del);
        object Invoke(Delegate del, object[] args);
        IntPtr Handle { get; }
        void Refresh();
        void CreateControl();
        bool IsHandleCreated { get; }
        int CurrentTime { get; set; }
        void DisplayResult();
        void EndSessionVisible(bool visible);
        string GetTime();
        void GridVisible(bool visible);
        bool QuestionStatus { set; }
        void LorvatorToolbar_ParticipantListEvent(ParticipantEventArgs e);
        event Lorvator.ActionPoint.Forms.PopUps.LorvatorToolBarEventHandler LorvatorToolBarEvent;
        /// <summary>
        /// Takes the settings by ref, so an implementation may replace the caller's settings
        /// object.
        /// </summary>
        void SetPresentationSettings(ref IPresentationSettings2 settings);
        ILorvatorToolbarHost Host { get; set; }
        int Timer { set; }
        event Lorvator.ActionPoint.Forms.PopUps.LorvatorToolbar.TimerEventHandler TimerEvent;
        void TimerHide();
        void TimerPause();
        void TimerResume();
        void TimerRun();
        void TimerSet(int val);
        void TimerShow();
        void TimerStop();
        int TotalParticipants { get; set; }
    }
}
