/*
 * Parses one text line received on a generic TCP connection into an alarm event and routes it.
 * Also closes a stream and client pair while clearing the caller's references. The line parser
 * reports problems to the system log instead of throwing.
 */
using System;
using System.Net.Sockets;

namespace nsNim2SQL
{
    public class TCPHelper
    {
        static public bool ReceivedLine_GenericTCP(string sClientIP, string SingleLine, string PortDescription)
        {
            bool bRouted = false;
            // An empty line is ignored without logging.
            if (SingleLine == "")
                return bRouted;
            try
            {
                string[] Params = SingleLine.Split('|');
                if (Params.GetLength(0) < 1)
                {
                    Nim2SQL.SysLog.SysLog(PortDescription + " - " + sClientIP + " message too short: '" + SingleLine + "'");
                    return bRouted;
                }

                // Fixed 19 slots: the state, two header fields, then texts. Fields past the
                // nineteenth are dropped, and missing ones become empty strings.
                string[] AlarmFields = new string[19];
                for (int i = 0; i < Params.GetLength(0); i++)
                {
                    if (i < AlarmFields.GetLength(0))
                        AlarmFields[i] = Params[i];
                }
                for (int i = Params.GetLength(0); i < AlarmFields.GetLength(0); i++)
                {
                    AlarmFields[i] = "";
                }
                int iAlarmState;
                // State words are matched trimmed and upper-cased; anything else must parse as an
                // integer, and a parse failure lands in the catch below. E.g. 'larm|x|y|t1' yields
                // Active, header fields 'x' and 'y', and first text 't1'.
                switch (AlarmFields[0].Trim().ToUpper())
                {
                    case "ACTIVE":
                    case "AKTIVT":
                    case "LARM":
                        iAlarmState = AlarmStates.Active;
                        break;
                    case "INACTIVE":
                    case "INAKTIVT":
                    case "ÅTERGÅTT":
                        iAlarmState = AlarmStates.InActive;
                        break;
                    case "ACKED":
                    case "ACKNOWLEDGED":
                    case "KVITTERAT":
                        iAlarmState = AlarmStates.Acked;
                        break;
                    default:
                        iAlarmState = Int32.Parse(AlarmFields[0]);
                        break;
                }
                // Only the three known state codes produce an event; -1 or any other number is
                // logged as a bad status.
                switch (iAlarmState)
                {
                    case AlarmStates.InActive:
                    case AlarmStates.Active:
                    case AlarmStates.Acked:
                        AlarmEvent OneEvent = new AlarmEvent(false,
                                                            iAlarmState,
                                                            sClientIP,
                                                            AlarmFields[1],
                                                            AlarmFields[2]);
                        // Texts start at field 3, after the state and the two header fields.
                        for (int i = 0; i < AlarmEvent.MaxTextElements; i++)
                            OneEvent.sTexts[i] = AlarmFields[i + 3];

                        OneEvent.RouteEvent();
                        // Set only after RouteEvent returns; an exception from routing is logged
                        // and leaves the result false.
                        bRouted = true;
                        break;
                    default:
                        Nim2SQL.SysLog.SysLog(PortDescription + " - " + sClientIP + " status is bad '" + SingleLine + "'");
                        break;
                }
            }
            catch (Exception e)
            {
                Nim2SQL.SysLog.SysLog(PortDescription + " - " + sClientIP + " message seems to be invalid '" + SingleLine + "', felmeddelande: " + e.Message);
            }
            return bRouted;
        }
        static public void CloseAndDeleteStreamAndSocket(ref NetworkStream networkStream, ref TcpClient tcpClient)
        {
            // Stream and client are closed in separate try blocks, so a failure on one still
            // closes the other. A reference is set to null only when its Close succeeded, and a
            // call with two null references does nothing.
            if (networkStream != null)
            {
                try
                {
                    networkStream.Close();
                    networkStream = null;
                }
                catch
                { }
            }
            if (tcpClient != null)
            {
                try
                {
                    tcpClient.Close();
                    tcpClient = null;
                }
                catch
                { }
            }
        }
    }
}
