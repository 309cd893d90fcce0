/*
 * Pushes published messages to every subscribed duplex client. Each session's Subscribe stores
 * that client's callback channel and attaches a handler to a static event. PublishAlertChange
 * raises the event, so each attached handler forwards the message through its own callback.
 * Handlers are detached when the channel closes or faults, or when Unsubscribe is called.
 * Subscriptions, unsubscriptions and messages are also stored in shared dictionaries on Variables,
 * under count-based ids, and logged.
 */
namespace WcfSubPub
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel;
    using RMS.Global;
    using RMS.Masters;
    using RMS.Logs;

    /// <summary>
    /// PerSession gives each client its own instance, so AlertCallback and AlertHandler belong to
    /// that one client; Single concurrency runs one call per instance at a time.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, ConcurrencyMode = ConcurrencyMode.Single)]
    public class AlertService : IAlertService
    {
        /// <summary>
        /// Static, so it is shared by all sessions; it is the only link from a publisher's instance
        /// to the subscribers' instances.
        /// </summary>
        public static event AlertChangeEventHandler AlertChangeEvent;
        IAlertContract AlertCallback;
        AlertChangeEventHandler AlertHandler;

        //Client connection to subscribe
        public void Subscribe(RmsSubscriber rmsm)
        {
            AlertCallback = OperationContext.Current.GetCallbackChannel<IAlertContract>();
            AlertHandler = new AlertChangeEventHandler(PublishAlertChangeHandler);
            AlertChangeEvent += AlertHandler;
            AlertChangeEventHandler sessionHandler = AlertHandler;
            // The handler is copied to a local so these lambdas remove exactly this session's
            // handler, which stops later publishes from calling a dead channel.
            OperationContext.Current.Channel.Closed += (s, e) => AlertChangeEvent -= sessionHandler;
            OperationContext.Current.Channel.Faulted += (s, e) => AlertChangeEvent -= sessionHandler;

            try
            {
                if (Variables.subs == null)
                {
                    Variables.subs = new ConcurrentDictionary<string, GRmsSubscriber>();
                }
                GRmsSubscriber newsub = new GRmsSubscriber();
                newsub.GIp = rmsm.Ip;
                newsub.GLoginid = rmsm.Loginid;
                newsub.GLoginTime = rmsm.LoginTime;
                // The id is the entry count plus one: with 3 entries the new id is 4. If that key
                // already exists, the check below skips the add.
                newsub.GMembershipid = Variables.subs.Count + 1;
                newsub.Gstatus = "connected";
                if (!Variables.subs.ContainsKey(newsub.GMembershipid.ToString()))
                {
                    Variables.subs.TryAdd(newsub.GMembershipid.ToString(), newsub);
                    LogWriter.WriteLogconnect(newsub);
                }//end if
            }//END TRY
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }//end catch
        }//end subscribe

        //Client call Unsubscribe
        public void Unsubscribe(RmsSubscriber rmss)
        {
            // If Subscribe never ran in this session, AlertHandler is null and this removal
            // changes nothing.
            AlertChangeEvent -= AlertHandler;
            try
            {
                if (Variables.subs == null)
                {
                    Variables.subs = new ConcurrentDictionary<string, GRmsSubscriber>();
                }
                GRmsSubscriber newsub = new GRmsSubscriber();
                newsub.GIp = rmss.Ip;
                newsub.GLoginid = rmss.Loginid;
                newsub.GLoginTime = rmss.LoginTime;
                newsub.GMembershipid = Variables.subs.Count + 1;
                newsub.Gstatus = "Disconnected";
                if (!Variables.subs.ContainsKey(newsub.GMembershipid.ToString()))
                {
                    Variables.subs.TryAdd(newsub.GMembershipid.ToString(), newsub);
                    LogWriter.WriteLogconnect(newsub);
                }

            }//END TRY
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }//end catch
        }//end method

        public void PublishAlertChange(RmsMessage rmsm)
        {
            try
            {
                AlertEventArgs rb = new AlertEventArgs();
                rb.rmsm = rmsm;
                // Copying the event to a local first means a handler removed between the check and
                // the call cannot leave a null delegate to invoke.
                AlertChangeEventHandler alertEvent = AlertChangeEvent;
                if (alertEvent != null)
                {
                    // Handlers run in turn on this thread; each one catches its own exceptions, so
                    // one failing client does not stop delivery to the others.
                    alertEvent(this, rb);
                }
                // write message log
                if (Variables.rmsmsg == null)
                {
                    Variables.rmsmsg = new ConcurrentDictionary<string, GRmsMessage>();
                }

                GRmsMessage newmsg = new GRmsMessage();
                newmsg.GMessage = rmsm.Message;
                newmsg.GMsgTime = rmsm.MsgTime;
                newmsg.GRemarks = rmsm.Remarks;
                newmsg.GMsgId = Variables.rmsmsg.Count + 1;
                newmsg.GStatus = "SEND";
                newmsg.GUserId = rmsm.UserId;

                if (!Variables.rmsmsg.ContainsKey(newmsg.GMsgId.ToString()))
                {
                    Variables.rmsmsg.TryAdd(newmsg.GMsgId.ToString(), newmsg);
                    LogWriter.WriteLogMessage(newmsg);
                }

            }//end try
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }//end method
        //Update client

        public void PublishAlertChangeHandler(object sender, AlertEventArgs se)
        {
            // Call back contract

            try
            {

                // Sends through this subscriber's own channel; the one-way operation does not wait
                // for a reply from the client.
                AlertCallback.AlertChange(se.rmsm);
            }//end try
            catch (Exception ex)
            {
                LogWriter.WriteLog(this, ex);
            }
        }//end handler
        public delegate void AlertChangeEventHandler(object sender, AlertEventArgs e);

    }//class
}//namespace
