/*
 * Polls a web service every 30 seconds for the status of each results file awaiting online
 * submission, and records each outcome through the ResultsFileManager given to the constructor.
 * StartMonitor creates the timer. Each TimerFire pass first suspends the timer, then checks
 * authentication, fetches the pending files from the manager and queries the service for each one.
 * Its finally block re-arms the timer, so the next pass is timed from the end of the current one.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Interact.WebServices;
using Interact.WebServices.APOWS;

namespace Lorvator.Global
{
    public class ResultsSubmissionMonitor
    {
        private ResultsFileManager resultsManager;
        /// <summary>
        /// Held in a field so that TimerFire can suspend and re-arm the timer it was fired by.
        /// </summary>
        private Timer timer;
        private const int dueTime = 30000; //30 second delay before the timer procedure is called
        private const int interval = 30000; //timer procedure is called every 30 seconds

        public ResultsSubmissionMonitor(ResultsFileManager manager)
        {
            this.resultsManager = manager;
        }

        public void StartMonitor()
        {
            // TimerFire reads this.timer, so StartMonitor must run before any pass. The literals
            // equal dueTime and interval.
            this.timer = new Timer(new TimerCallback(this.TimerFire), (object)null, 30000, 30000);
        }

        private void TimerFire(object data)
        {
            try
            {
                //stop the timer for the current iteration of the Timer procedure
                this.timer.Change(Timeout.Infinite, Timeout.Infinite);

                // When not authenticated the pass does nothing, but the finally block still
                // re-arms the timer, so the check is repeated 30 seconds later.
                if (APOWSManager.IsAuthenticated)
                {
                    List<ResultsFile> pendingSubmissions = null;

                    pendingSubmissions = this.resultsManager.GetPendingOnlineSubmissions();

                    // An exception for one file is logged and the pass moves on to the next file;
                    // the failed file is retried on the next pass.
                    foreach (ResultsFile resultsFile in pendingSubmissions)
                    {
                        try
                        {
                        // Files with no submission ID, or an empty Guid, are skipped and stay
                        // pending.
                        if (resultsFile.ResultSubmissionID.HasValue && resultsFile.ResultSubmissionID.HasValue && resultsFile.ResultSubmissionID != Guid.Empty)
                        {
                            ResultsFileStatus status = ResultsFileStatus.Failed;
                            status = APOWSManager.MainWS.ws_GetResultFileStatusV2(resultsFile.ResultSubmissionID.Value);
                            // Initial and InProgress leave the file pending, so it is queried
                            // again on a later pass. The other three statuses clear the pending ID
                            // before marking the file.
                            switch (status)
                            {
                                case (ResultsFileStatus.Initial):
                                case (ResultsFileStatus.InProgress):
                                    //Do nothing -- keep waiting for a definitive status
                                    break;
                                case (ResultsFileStatus.Invalid):
                                    string errors = APOWSManager.MainWS.ws_GetResultFileErrorDetails(resultsFile.ResultSubmissionID.Value);
                                    if (errors != null)
                                    {
                                        // For example, "E12,B7" yields status code E12 and batch
                                        // B7, while "E12" or "E12," leaves the batch null.
                                        string[] details = errors.Split(new Char[] {','});
                                        string statusCode = details[0];
                                        string batchNumber = null;
                                        if (details.Length > 1 && !string.IsNullOrEmpty(details[1]))
                                        {
                                            batchNumber = details[1];
                                        }
                                        this.resultsManager.AddSubmissionErrorDetails(resultsFile.ID, string.Format("Status Code: {0}", statusCode), batchNumber);
                                    }
                                    this.resultsManager.RemovePendingSubmissionID(resultsFile.ID);
                                    this.resultsManager.MarkFileAsInvalid(resultsFile.ID);
                                    break;
                                case (ResultsFileStatus.Successful):
                                    this.resultsManager.RemovePendingSubmissionID(resultsFile.ID);
                                    this.resultsManager.MarkFileAsUploaded(resultsFile.ID);
                                    break;
                                // Failed ends like Invalid, with the file marked invalid, but
                                // records no error details.
                                case (ResultsFileStatus.Failed):
                                    this.resultsManager.RemovePendingSubmissionID(resultsFile.ID);
                                    this.resultsManager.MarkFileAsInvalid(resultsFile.ID);
                                    break;
                            }
                        }
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError("Results submission check failed for file {0}: {1}", resultsFile.ID, ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-file loop, such as fetching the pending list,
                // which would otherwise escape the timer callback.
                System.Diagnostics.Trace.TraceError("Results submission check failed: {0}", ex);
            }
            finally
            {
                //restart the timer after 30s and start the next iteration of the Timer procedure
                this.timer.Change(interval, interval);
            }
        }
    }
}
