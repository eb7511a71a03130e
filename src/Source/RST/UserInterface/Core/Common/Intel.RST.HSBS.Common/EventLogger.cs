using System;
using System.Diagnostics;

namespace Intel.RST.HSBS.Common
{
    //
    //  This class writes the messages of the Intel Rapid Storage Technology
    //  services to the Windows "Application" event log under the event source
    //  of the service that is currently running.  A single instance of this
    //  class is shared by all components of a service.
    //
    public class EventLogger
    {

        #region member variables

        // event sources known to the event logger
        public enum EventSource
        {
            DataManager         // IAStor data manager service
        }

        // singleton instance of the event logger
        private static readonly EventLogger instance = new EventLogger();

        // name of the event log that receives the messages
        private const string logName = "Application";

        // event source name of the IAStor data manager service
        private const string dataManagerSourceName = "IAStorDataMgrSvc";

        // event source name used for all messages written
        private string currentSourceName = dataManagerSourceName;

        // least severe entry type that is still written by LogEventMessage()
        private EventLogEntryType currentLoggingLevel = EventLogEntryType.Warning;

        #endregion member variables


        #region properties

        // Public read-only access to "one and only" EventLogger instance
        public static EventLogger Instance
        {
            get { return instance; }
        }

        // Least severe entry type written by LogEventMessage(): Error, then Warning, then Information
        public EventLogEntryType CurrentLoggingLevel
        {
            get { return this.currentLoggingLevel; }
            set { this.currentLoggingLevel = value; }
        }

        #endregion properties


        #region member operations

        // EventLogger::SetCurrentEventSource()
        // Selects the event source under which the messages are written.
        public void SetCurrentEventSource(EventSource Source)
        {
            switch (Source)
            {
                case EventSource.DataManager:
                    {
                        this.currentSourceName = dataManagerSourceName;
                        break;
                    }
            }
        }   // end of function SetCurrentEventSource()


        // EventLogger::LogEventMessage()
        // Writes the message when its type is at least as severe as the current logging level.
        public void LogEventMessage(string Message, EventLogEntryType EntryType, int EventId)
        {
            // Error (1) is more severe than Warning (2), which is more severe than Information (4)
            if ((int)EntryType <= (int)this.currentLoggingLevel)
            {
                this.WriteEntry(Message, EntryType, EventId);
            }
        }   // end of function LogEventMessage()


        // EventLogger::LogException()
        // Writes an error entry naming the exception type and its message.
        public void LogException(Exception Ex, int EventId)
        {
            this.WriteEntry(String.Format("{0}: {1}", Ex.GetType().FullName, Ex.Message),
                            EventLogEntryType.Error, EventId);
        }   // end of function LogException()


        // EventLogger::LogInformationMessage()
        // Writes an information entry whatever the current logging level: the callers
        // write these only when a registry flag asks for them.
        public void LogInformationMessage(string Message)
        {
            this.WriteEntry(Message, EventLogEntryType.Information, 0);
        }   // end of function LogInformationMessage()

        #endregion member operations


        #region private member functions

        // EventLogger::WriteEntry()
        private void WriteEntry(string Message, EventLogEntryType EntryType, int EventId)
        {
            using (EventLog eventLog = new EventLog(logName))
            {
                eventLog.Source = this.currentSourceName;
                eventLog.WriteEntry(Message, EntryType, EventId);
            }
        }   // end of function WriteEntry()

        #endregion private member functions

    }   // end of class EventLogger
}   // end of namespace ...
