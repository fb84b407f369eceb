/*
 * Exposes the events of a COM connection-point container as .NET add/remove methods, one pair per
 * event. Each add takes the instance lock, makes sure a connection point exists by calling Init on
 * first use, and registers a new sink helper through IConnectionPoint.Advise. It then records the
 * returned cookie and the delegate on that helper and appends the helper to a shared list. Each
 * remove searches that list for the first helper holding an equal delegate for the same event,
 * drops it, and calls Unadvise with its cookie. When the last helper goes, the connection point is
 * released and both fields are nulled, so the next add starts over through Init.
 */
namespace MisaRex
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;

    internal sealed partial class _DCydeFenEvents_EventProvider : _DCydeFenEvents_Event, IDisposable
    {
        // Fields
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Set once by the constructor and never cleared; Init asks it for the connection point
        /// each time the provider goes from no subscribers to one.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Null whenever no handler is attached. The add methods use null here as the signal to
        /// call Init, so it must be cleared together with the helper list.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        // Methods
        public _DCydeFenEvents_EventProvider(object container)
        {
            // The cast throws InvalidCastException right away if the object does not implement
            // IConnectionPointContainer, so a bad container fails at construction rather than at
            // the first subscription.
            this.m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        /// <summary>
        /// Invokes Finalize by reflection on this instance, so the finalization logic runs at the
        /// moment of disposal. GC.SuppressFinalize then keeps the garbage collector from running it
        /// again later.
        /// </summary>
        public void Dispose()
        {
            // MethodInfo.Invoke on a virtual method dispatches to the override of the actual
            // runtime type, so this reaches this instance's Finalize rather than the empty one
            // declared on object.
            typeof(object).GetMethod("Finalize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(this, null);
            // Must come after the explicit call. Otherwise the collector would queue the object
            // and run the same finalization a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Adding a handler always creates a new COM subscription. Adding the same delegate twice
        /// gives two helpers with two cookies, and the handler runs twice per event until it has
        /// been removed twice.
        /// </summary>
        public void add_ChangeDevmode(_DCydeFenEvents_ChangeDevmodeEventHandler handler)
        {
            // Locks on the provider itself, so adds and removes on all events are serialized
            // against one another. Together with the finally block, this keeps the list and the
            // connection point consistent.
            Monitor.Enter(this);
            try
            {
                // The connection point is null both before the first add and after the last
                // remove, so this check re-creates it whenever subscriptions start again from
                // zero.
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                // Each helper carries one delegate for one event. Because of this, the remove
                // methods can tell subscriptions apart by checking only the field for their own
                // event.
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                // If Advise throws, the exception leaves the method before the helper is added to
                // the list, so the list only ever holds helpers that have a cookie. The finally
                // block still releases the lock.
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                // The cookie is the only key Unadvise accepts, so it must be stored on the helper
                // to detach this subscription later.
                helper.m_dwCookie = pdwCookie;
                helper.m_ChangeDevmodeDelegate = handler;
                // The list keeps the helper reachable from managed code for as long as the
                // subscription lasts, and it is what the remove methods search.
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                // Runs even when Init or Advise throws, so a failed subscription never leaves the
                // provider locked.
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same sequence as the other add methods. It only fills the ChangeDevmodeEx delegate
        /// field, so remove_ChangeDevmode will never match this helper.
        /// </summary>
        public void add_ChangeDevmodeEx(_DCydeFenEvents_ChangeDevmodeExEventHandler handler)
        {
            // The same lock object is shared by every add and remove method, so two threads adding
            // to different events still take turns.
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ChangeDevmodeExDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Passing a null handler still advises a helper, but its Error field stays null. No remove
        /// method matches a null field, so such a subscription stays until the provider itself goes
        /// away.
        /// </summary>
        public void add_Error(_DCydeFenEvents_ErrorEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                // The same helper object is passed to Advise and kept in the list, so the
                // connection point calls back into exactly the instance that remove later looks
                // up.
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_ErrorDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Follows the common add pattern: lazy Init, one Advise per call, cookie and delegate
        /// stored on a new helper, helper appended under the lock.
        /// </summary>
        public void add_StartDocEx(_DCydeFenEvents_StartDocExEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_StartDocExDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// As with the other events, each call is an independent Advise, so subscribing here also
        /// creates the connection point if no other event currently has a handler.
        /// </summary>
        public void add_EndPage(_DCydeFenEvents_EndPageEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_EndPageDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The connection point is shared by all events. An earlier add for any event means Init is
        /// skipped here.
        /// </summary>
        public void add_EndPageEx(_DCydeFenEvents_EndPageExEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_EndPageExDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Because the helper is appended at the end, a later remove for an equal delegate finds
        /// the earliest matching subscription first.
        /// </summary>
        public void add_EndDoc(_DCydeFenEvents_EndDocEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_EndDocDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds one helper for EndDocEx. Its lifetime is tied to the shared list, not to the
        /// delegate passed in.
        /// </summary>
        public void add_EndDocEx(_DCydeFenEvents_EndDocExEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_EndDocExDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same add sequence. If Init fails here, both fields stay null, and the next add of any
        /// event tries Init again.
        /// </summary>
        public void add_Abort(_DCydeFenEvents_AbortEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_AbortDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// One Advise call per added handler, each under the instance lock.
        /// </summary>
        public void add_AbortEx(_DCydeFenEvents_AbortExEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_AbortExDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The helper list grows by one for each successful call, so the remove methods must be
        /// called once per add to undo them.
        /// </summary>
        public void add_StartPage(_DCydeFenEvents_StartPageEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_StartPageDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Registers a StartPageEx handler. Only the StartPageEx field of the new helper is set.
        /// </summary>
        public void add_StartPageEx(_DCydeFenEvents_StartPageExEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_StartPageExDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Follows the same add sequence as the other events. The sink stays advised until a
        /// matching remove or the last-subscriber cleanup.
        /// </summary>
        public void add_OCRData(_DCydeFenEvents_OCRDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_OCRDataDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Creates a new helper for MemoryImage and advises it, initializing the shared connection
        /// point first when it is null.
        /// </summary>
        public void add_MemoryImage(_DCydeFenEvents_MemoryImageEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MemoryImageDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The same lock and the same shared list as every other event, so MemoryImageEx
        /// subscriptions count toward the last-subscriber check in all remove methods.
        /// </summary>
        public void add_MemoryImageEx(_DCydeFenEvents_MemoryImageExEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_MemoryImageExDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Adds a TextData handler using the common pattern. Duplicate delegates get separate
        /// cookies.
        /// </summary>
        public void add_TextData(_DCydeFenEvents_TextDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_TextDataDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The last add method. Like the others, it relies on Init to create the helper list before
        /// the append below.
        /// </summary>
        public void add_StarDoc(_DCydeFenEvents_StarDocEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _DCydeFenEvents_SinkHelper helper = new _DCydeFenEvents_SinkHelper();
                int pdwCookie = 0;
                this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                helper.m_dwCookie = pdwCookie;
                helper.m_StarDocDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Creates the connection point and the helper list together. The add methods check only
        /// the connection point, so both fields must be assigned here before any helper is
        /// appended. It is only called under the instance lock.
        /// </summary>
        private void Init()
        {
            // Starts null so the out parameter has a defined value before the COM call fills it.
            IConnectionPoint ppCP = null;
            // The GUID names the outgoing event interface whose connection point is requested from
            // the container.
            Guid iID = new Guid(new byte[] { 0xcb, 0x4e, 0xe1, 0x68, 0xd9, 20, 0x9d, 0x4c, 0x94, 0x70, 0xc0, 0x53, 0x48, 0xfe, 0xd4, 0xcc });
            // Through the ComTypes interface, a failure result from the container surfaces as an
            // exception. In that case the fields below are not assigned and the calling add method
            // does not complete.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref iID, out ppCP);
            // Stored only after the lookup succeeds, so a failed lookup leaves the field null and
            // the next add retries.
            this.m_ConnectionPoint = (IConnectionPoint) ppCP;
            // A fresh list per initialization. Any earlier list was already dropped when the last
            // subscriber was removed.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Detaches at most one subscription: the first helper whose ChangeDevmode delegate equals
        /// the handler. Delegate equality compares target and method, so a newly created delegate
        /// for the same method and instance also matches. With no match, nothing changes.
        /// </summary>
        public void remove_ChangeDevmode(_DCydeFenEvents_ChangeDevmodeEventHandler handler)
        {
            // Holds the same lock as the add methods, so a concurrent add cannot append while this
            // loop walks the list or while the list is nulled.
            Monitor.Enter(this);
            try
            {
                // A null list means nothing is subscribed, so removing before any add, or after
                // the last remove, is a silent no-op.
                if (this.m_aEventSinkHelpers != null)
                {
                    // Captures the size before any removal. The loop bound and the last-subscriber
                    // test both use this pre-removal value.
                    int count = this.m_aEventSinkHelpers.Count;
                    // Bounding by the old count is fine because the loop breaks right after the
                    // single RemoveAt, so it never reads past the shortened list.
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // The null check skips helpers that belong to other events, since each
                        // helper fills only one delegate field.
                        if ((helper.m_ChangeDevmodeDelegate != null) && helper.m_ChangeDevmodeDelegate.Equals(handler))
                        {
                            // Removed from the list first, so the helper is gone from managed
                            // tracking even though Unadvise follows.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // Uses the cookie saved by the matching add to detach exactly this
                            // sink from the connection point.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // True only if this helper was the last one. For example, with two
                            // subscriptions count is 2, so the first removal keeps the connection
                            // point; the next removal reads count 1 and releases it.
                            if (count == 1)
                            {
                                // Releases the runtime wrapper's reference to the connection point
                                // once nothing is advised. The field is nulled right after, so the
                                // released wrapper is not used again.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Stops after the first match, so a delegate that was added twice
                            // needs two removes.
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search and cleanup as remove_ChangeDevmode, matching only helpers whose
        /// ChangeDevmodeEx field is set.
        /// </summary>
        public void remove_ChangeDevmodeEx(_DCydeFenEvents_ChangeDevmodeExEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_ChangeDevmodeExDelegate != null) && helper.m_ChangeDevmodeExDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The pre-removal count spans all events, so the connection point is
                            // released only when no handler for any event remains.
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first helper with an equal Error delegate. Helpers added with a null handler
        /// are never matched.
        /// </summary>
        public void remove_Error(_DCydeFenEvents_ErrorEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_ErrorDelegate != null) && helper.m_ErrorDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // A count of one here means the Error subscription just removed was
                            // the only one of any kind.
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Follows the shared remove pattern. A call with no matching StartDocEx helper leaves the
        /// list and the connection point untouched.
        /// </summary>
        public void remove_StartDocEx(_DCydeFenEvents_StartDocExEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_StartDocExDelegate != null) && helper.m_StartDocExDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Detaches one EndPage subscription. If others remain for any event, the connection point
        /// stays open.
        /// </summary>
        public void remove_EndPage(_DCydeFenEvents_EndPageEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_EndPageDelegate != null) && helper.m_EndPageDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // With three helpers, count is 3 and this is false. The helper is
                            // dropped but the connection point and list are kept.
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Matching is per event field, so an equal delegate registered for EndPage is not removed
        /// here.
        /// </summary>
        public void remove_EndPageEx(_DCydeFenEvents_EndPageExEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_EndPageExDelegate != null) && helper.m_EndPageExDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same lock, search, Unadvise and last-subscriber cleanup as the other remove methods,
        /// applied to the EndDoc field.
        /// </summary>
        public void remove_EndDoc(_DCydeFenEvents_EndDocEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_EndDocDelegate != null) && helper.m_EndDocDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                // Nulling the list makes later removes no-ops and, together with
                                // the null connection point, makes the next add call Init.
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes the first matching EndDocEx helper. Order of adds decides which duplicate is
        /// detached first.
        /// </summary>
        public void remove_EndDocEx(_DCydeFenEvents_EndDocExEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_EndDocExDelegate != null) && helper.m_EndDocExDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The shared remove pattern for Abort. Nothing happens if the list is null or no helper
        /// matches.
        /// </summary>
        public void remove_Abort(_DCydeFenEvents_AbortEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_AbortDelegate != null) && helper.m_AbortDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Detaches one AbortEx subscription by its stored cookie. The connection point is released
        /// only when it was the last helper overall.
        /// </summary>
        public void remove_AbortEx(_DCydeFenEvents_AbortExEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_AbortExDelegate != null) && helper.m_AbortExDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Scans the helpers in add order and stops at the first StartPage delegate equal to the
        /// handler.
        /// </summary>
        public void remove_StartPage(_DCydeFenEvents_StartPageEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_StartPageDelegate != null) && helper.m_StartPageDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same remove pattern for StartPageEx. The lock ensures the count snapshot cannot change
        /// during the scan.
        /// </summary>
        public void remove_StartPageEx(_DCydeFenEvents_StartPageExEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_StartPageExDelegate != null) && helper.m_StartPageExDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one OCRData subscription. A handler added twice stays subscribed once after this
        /// call.
        /// </summary>
        public void remove_OCRData(_DCydeFenEvents_OCRDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_OCRDataDelegate != null) && helper.m_OCRDataDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Detaches the first equal MemoryImage handler and releases the connection point if no
        /// other helper is left.
        /// </summary>
        public void remove_MemoryImage(_DCydeFenEvents_MemoryImageEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_MemoryImageDelegate != null) && helper.m_MemoryImageDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The shared remove pattern for MemoryImageEx, keyed on that event's delegate field only.
        /// </summary>
        public void remove_MemoryImageEx(_DCydeFenEvents_MemoryImageExEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_MemoryImageExDelegate != null) && helper.m_MemoryImageExDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Removes one TextData helper. The list and connection point are cleared only when it was
        /// the single remaining helper.
        /// </summary>
        public void remove_TextData(_DCydeFenEvents_TextDataEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_TextDataDelegate != null) && helper.m_TextDataDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Final remove method, with the same lock, first-match search, Unadvise by cookie, and
        /// last-subscriber release as the others.
        /// </summary>
        public void remove_StarDoc(_DCydeFenEvents_StarDocEventHandler handler)
        {
            Monitor.Enter(this);
            try
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DCydeFenEvents_SinkHelper helper = (_DCydeFenEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_StarDocDelegate != null) && helper.m_StarDocDelegate.Equals(handler))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            if (count == 1)
                            {
                                // Releases the connection point only after Unadvise for the last
                                // helper, so no sink is still advised when the reference is
                                // released.
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                Monitor.Exit(this);
            }
        }
    }
}
