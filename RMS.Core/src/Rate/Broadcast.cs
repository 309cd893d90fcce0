/*
 * Receives price broadcasts as '$'-separated ASCII UDP datagrams, turns each one into a MyLinkList
 * node, and applies it to the shared per-segment rate dictionaries in Variables. StartServer binds
 * the socket and starts a reader thread running ReadPacket. ReadPacket first queues any saved
 * prices from the database through ReadsavedRate, then loops on Receive. Nodes go into a singly
 * linked FIFO running from Front to Rear; the reader appends and UpdateLTP removes, each under
 * sync. A second thread runs UpdateLTP to drain the queue and exits when it empties, and the
 * reader starts a fresh one whenever that thread is not running. Close aborts both threads and
 * closes the socket.
 */
using System;
using System.Net.Sockets;
using System.Net;
using RMS.DataAccess;
using RMS.Global;
using Oracle.ManagedDataAccess.Client;
using System.Text;
using RMS.Logs;
using System.Data;
using System.Threading;
using System.Collections.Concurrent;

namespace RMS.Rate
{
	public class Broadcast
	{
		/// <summary>
		/// Socket bound in StartServer; ReadPacket's loop keeps running only while its underlying
		/// Client stays bound.
		/// </summary>
		private UdpClient _Udp;
		/// <summary>
		/// Lock object shared by the appending reader and the draining UpdateLTP thread whenever
		/// Front or Rear changes.
		/// </summary>
		object sync = new object();
		private IPEndPoint ep;
		/// <summary>
		/// Head of the pending-node queue, where UpdateLTP removes nodes; null means the queue is
		/// empty.
		/// </summary>
		private MyLinkList Front;
		/// <summary>
		/// Tail of the queue, where new nodes are linked; it is only meaningful while Front is
		/// non-null.
		/// </summary>
		private MyLinkList Rear;
		Thread _Thread;
		/// <summary>
		/// Drainer thread running UpdateLTP; it is replaced by a new thread whenever a node is
		/// queued and this one is not in the Running state.
		/// </summary>
		Thread _Thread1;

		/// <summary>
		/// Counts every datagram returned by Receive, including ones whose parse failed and were
		/// dropped.
		/// </summary>
		public long nPacketReceived;
		/// <summary>
		/// Counts nodes dequeued by UpdateLTP, whether or not they matched a rate entry.
		/// </summary>
		public long nPacketProcessed;

		/// <summary>
		/// Aborts the reader and drainer threads, then closes the socket; any failure is logged
		/// instead of thrown.
		/// </summary>
		public void Close()
		{
			try
			{
				if (_Thread != null) _Thread.Abort();
				if (_Thread1 != null) _Thread1.Abort();
				if (_Udp != null && _Udp.Client != null) _Udp.Client.Close();
				if (_Udp != null) _Udp.Close();
			}
			catch (Exception e)
			{
				LogWriter.Log(e);
			}
		}

		/// <summary>
		/// Binds a UDP socket to sIP and nPort and starts the reader thread. Returns false, after
		/// logging, if the address cannot be parsed or the bind fails.
		/// </summary>
		public bool StartServer(string sIP, int nPort)
		{
			try
			{
				ep = new IPEndPoint(IPAddress.Parse(sIP), nPort);
				_Udp = new UdpClient();
				// ReuseAddress must be set before Bind to take effect, which lets another socket
				// share this port.
				_Udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				_Udp.Client.Bind(ep);
				_Thread = new Thread(ReadPacket);
				_Thread.Start();
				return true;
			}
			catch (Exception e)
			{
				LogWriter.Log(e);
				return false;
			}
		}

		/// <summary>
		/// Reader loop. It runs ReadsavedRate once at the start, so saved prices are queued ahead
		/// of live ones. It then blocks on Receive, parses each datagram and appends it to the
		/// queue. An exception from a single receive or parse is logged and the loop continues.
		/// </summary>
		public void ReadPacket()
		{
			IPEndPoint endpoint = null;
			byte[] data = null;
			MyLinkList newNode = null;
			ReadsavedRate();
			while (_Udp.Client.IsBound)
			{
				try
				{
					data = null;
					// endpoint is filled with the sender's address but is not used afterwards.
					data = _Udp.Receive(ref endpoint);
					nPacketReceived++;
					if (data != null)
					{
						newNode = new MyLinkList(data);
						// A node whose constructor hit a parse exception has nError set to 1 and
						// is dropped here.
						if (newNode.nError == 0)
						{
							lock (sync)
							{
								// When the queue is empty, the new node becomes both head and
								// tail.
								if (Front == null)
								{
									Front = newNode;
									Rear = Front;
								}
								else
								{
									Rear.link = newNode;
									Rear = newNode;
								}
							}
							// The drainer exits once the queue empties, so a new one is started
							// whenever the previous one has finished or was never started.
							if ((_Thread1 == null || _Thread1.ThreadState != ThreadState.Running))
							{
								_Thread1 = new Thread(UpdateLTP);
								_Thread1.Start();
							}
						}
					}
				}
				catch (Exception e)
				{
					LogWriter.WriteLog(e);
				}
			}
		}

		/// <summary>
		/// Drainer loop. It removes nodes from the head one at a time and copies the price into the
		/// matching Variables dictionary entry, chosen by sSegment and token; for most segment
		/// codes it also copies traded volume and value. Entries are only updated, never added, so
		/// tokens that are not already loaded are ignored. An exception on one node is written to
		/// the console and the loop moves on.
		/// </summary>
		public void UpdateLTP()
		{
			MyLinkList curr = null;
			while (Front != null)
			{
				try
				{
					lock (sync)
					{
						curr = Front;
						// Front is read outside the lock in the while test, so it is checked again
						// under the lock before dequeuing.
						if (curr == null)
						{
							break;
						}
						Front = curr.link;
					}
					nPacketProcessed++;
					// A zero price ends this drain pass; any nodes still queued wait until
					// ReadPacket starts a new drainer.
					if (curr.ltp.nLtp == 0.00M)
					{
						break;
					}
					if (curr.sSegment == "NSEEQ")
					{
						if (curr.ltp.nToken != 0 && Variables.cNSEEQRateToken.ContainsKey(curr.ltp.nToken))
						{
							Variables.cNSEEQRateToken[curr.ltp.nToken].Ltp = Convert.ToDouble(curr.ltp.nLtp);
							Variables.cNSEEQRateToken[curr.ltp.nToken].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
							Variables.cNSEEQRateToken[curr.ltp.nToken].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
						}
					}
					else if (curr.sSegment == "NSEFO")
					{
						if (curr.ltp.nToken != 0 && Variables.cNSEFORateToken.ContainsKey(curr.ltp.nToken))
						{
							Variables.cNSEFORateToken[curr.ltp.nToken].Ltp = Convert.ToDouble(curr.ltp.nLtp);
							// When this packet carries zero volume, as saved-rate nodes do, the
							// volume and value from earlier packets are kept.
							if (Convert.ToDouble(curr.ltp.nTotalTradedVolume) > 0)
							{
								Variables.cNSEFORateToken[curr.ltp.nToken].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
								Variables.cNSEFORateToken[curr.ltp.nToken].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
							}
							// A zero open interest writes the day open, high, low and close; a
							// nonzero one writes only the open interest. Packets without the extra
							// fields leave OI and the day fields at zero, so this branch writes
							// zeros.
							if (curr.ltp.nOpenintrest == 0.00M)
							{
								Variables.cNSEFORateToken[curr.ltp.nToken].DayClose = curr.ltp.nDayClose;
								Variables.cNSEFORateToken[curr.ltp.nToken].DayHigh = curr.ltp.nDayHigh;
								Variables.cNSEFORateToken[curr.ltp.nToken].DayLow = curr.ltp.nDayLow;
								Variables.cNSEFORateToken[curr.ltp.nToken].DayOpen = curr.ltp.nDayOpen;
							}
							else if (curr.ltp.nOpenintrest != 0.00M)
							{
								Variables.cNSEFORateToken[curr.ltp.nToken].Openintrest = curr.ltp.nOpenintrest;
							}
						}
					}
					else if (curr.sSegment == "BSEEQ")
					{
						if (curr.ltp.nToken != 0 && Variables.cBSEEQRateToken.ContainsKey(curr.ltp.nToken))
						{
							Variables.cBSEEQRateToken[curr.ltp.nToken].Ltp = Convert.ToDouble(curr.ltp.nLtp);
							Variables.cBSEEQRateToken[curr.ltp.nToken].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
							Variables.cBSEEQRateToken[curr.ltp.nToken].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
						}
					}
					else if (curr.sSegment == "BSEFO")
					{
						if (curr.ltp.nToken != 0)
						{
							Variables.cBSEFORateToken[curr.ltp.nToken].Ltp = Convert.ToDouble(curr.ltp.nLtp);
							Variables.cBSEFORateToken[curr.ltp.nToken].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
							Variables.cBSEFORateToken[curr.ltp.nToken].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
						}
					}
					else if (curr.sSegment == "MCX")
					{
						// Accepts a new price only if it is below three times the stored one. A
						// stored 100 lets 299 through and rejects 300, and a stored 0 rejects
						// every positive price.
						if (curr.ltp.nToken != 0 && Variables.cMCXRate.ContainsKey(curr.ltp.nToken) && Convert.ToDouble(curr.ltp.nLtp) < (Variables.cMCXRate[curr.ltp.nToken].Ltp * 3))
						{
							Variables.cMCXRate[curr.ltp.nToken].Ltp = Convert.ToDouble(curr.ltp.nLtp);
							Variables.cMCXRate[curr.ltp.nToken].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
							Variables.cMCXRate[curr.ltp.nToken].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
						}
					}
					else if (curr.sSegment == "NCDEX")
					{
						if (curr.ltp.nToken != 0 && Variables.cNCDEXRate.ContainsKey(curr.ltp.nToken))
						{
							Variables.cNCDEXRate[curr.ltp.nToken].Ltp = Convert.ToDouble(curr.ltp.nLtp);
							Variables.cNCDEXRate[curr.ltp.nToken].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
							Variables.cNCDEXRate[curr.ltp.nToken].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
						}
						else if (curr.ltp.nToken == 0 && Variables.cNCDEXRateTokenchar.ContainsKey(curr.ltp.TokenChar))
						{
							Variables.cNCDEXRateTokenchar[curr.ltp.TokenChar].Ltp = Convert.ToDouble(curr.ltp.nLtp);
							Variables.cNCDEXRateTokenchar[curr.ltp.TokenChar].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
							Variables.cNCDEXRateTokenchar[curr.ltp.TokenChar].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
						}
					}
					else if (curr.sSegment == "MCXCD")
					{
						if (Variables.cMCXCDRate.ContainsKey(curr.ltp.nToken))
						{
							if (curr.ltp.nToken != 0)
							{
								Variables.cMCXCDRate[curr.ltp.nToken].Ltp = Convert.ToDouble(curr.ltp.nLtp);
								Variables.cMCXCDRate[curr.ltp.nToken].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
								Variables.cMCXCDRate[curr.ltp.nToken].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
							}
						}
					}
					else if (curr.sSegment == "BSECD")
					{
						if (Variables.cBSECDRate.ContainsKey(curr.ltp.nToken))
						{
							if (curr.ltp.nToken != 0)
							{
								Variables.cBSECDRate[curr.ltp.nToken].Ltp = Convert.ToDouble(curr.ltp.nLtp);
								Variables.cBSECDRate[curr.ltp.nToken].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
								Variables.cBSECDRate[curr.ltp.nToken].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
								BSECDRate BCDRate = Variables.cBSECDRate[curr.ltp.nToken];
								// When parameter BCDLTPNCD is "Y", the price is also copied to the
								// cNSECDRateSymbol entry whose composite key matches. The key
								// joins instrument type, symbol, expiry as ddMMyyyy, option type
								// and strike with four decimals; a strike of 82.5, for example,
								// contributes "82.5000".
								if (Variables.para["BCDLTPNCD"] == "Y")
								{
									if (Variables.cNSECDRateSymbol.ContainsKey(BCDRate.InstrumentType + BCDRate.Symbol + BCDRate.ExpiryDate.ToString("ddMMyyyy") + BCDRate.OptionType + BCDRate.StrikePrice.ToString("0.0000")))
									{
										Variables.cNSECDRateSymbol[BCDRate.InstrumentType + BCDRate.Symbol + BCDRate.ExpiryDate.ToString("ddMMyyyy") + BCDRate.OptionType + BCDRate.StrikePrice.ToString("0.0000")].Ltp = Convert.ToDouble(curr.ltp.nLtp);
									}
								}
							}
						}
					}
					else if (curr.sSegment == "NSECD")
					{
						if (curr.ltp.nToken != 0 && Variables.cNSECDRate.ContainsKey(curr.ltp.nToken))
						{
							Variables.cNSECDRate[curr.ltp.nToken].Ltp = Convert.ToDouble(curr.ltp.nLtp);
							Variables.cNSECDRate[curr.ltp.nToken].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
							Variables.cNSECDRate[curr.ltp.nToken].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
							NSECDRate NCDRate = Variables.cNSECDRate[curr.ltp.nToken];
							// This mirrors the BSECD case: when parameter NCDLTPBCD is "Y", the
							// price is copied to the cBSECDRateSymbol entry with the same
							// composite key.
							if (Variables.para["NCDLTPBCD"] == "Y")
							{
								if (Variables.cBSECDRateSymbol.ContainsKey(NCDRate.InstrumentType + NCDRate.Symbol + NCDRate.ExpiryDate.ToString("ddMMyyyy") + NCDRate.OptionType + NCDRate.StrikePrice.ToString("0.0000")))
								{
									Variables.cBSECDRateSymbol[NCDRate.InstrumentType + NCDRate.Symbol + NCDRate.ExpiryDate.ToString("ddMMyyyy") + NCDRate.OptionType + NCDRate.StrikePrice.ToString("0.0000")].Ltp = Convert.ToDouble(curr.ltp.nLtp);
								}
							}
						}
					}
					else if (curr.sSegment == "MCXFO" && Variables.cMCXFORateToken.ContainsKey(curr.ltp.nToken))
					{
						if (curr.ltp.nToken != 0)
						{
							Variables.cMCXFORateToken[curr.ltp.nToken].Ltp = Convert.ToDouble(curr.ltp.nLtp);
							Variables.cMCXFORateToken[curr.ltp.nToken].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
							Variables.cMCXFORateToken[curr.ltp.nToken].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
						}
					}
					else if (curr.sSegment == "MCXEQ" && Variables.cMCXEQRateToken.ContainsKey(curr.ltp.nToken))
					{
						if (curr.ltp.nToken != 0)
						{
							Variables.cMCXEQRateToken[curr.ltp.nToken].Ltp = Convert.ToDouble(curr.ltp.nLtp);
							Variables.cMCXEQRateToken[curr.ltp.nToken].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
							Variables.cMCXEQRateToken[curr.ltp.nToken].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
						}
					}
					else if (curr.sSegment == "DGCX" && Variables.cDGCXRateorderbookid.ContainsKey(curr.ltp.nToken.ToString()))
					{
						Variables.cDGCXRateorderbookid[curr.ltp.nToken.ToString()].Ltp = Convert.ToDouble(curr.ltp.nLtp);
						if (Convert.ToDouble(curr.ltp.nTotalTradedVolume) > 0)
						{
							Variables.cDGCXRateorderbookid[curr.ltp.nToken.ToString()].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
							Variables.cDGCXRateorderbookid[curr.ltp.nToken.ToString()].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
						}

						// Follows the same open-interest and day-field rule as the NSEFO branch.
						if (curr.ltp.nOpenintrest == 0.00M)
						{
							Variables.cDGCXRateorderbookid[curr.ltp.nToken.ToString()].DayClose = curr.ltp.nDayClose;
							Variables.cDGCXRateorderbookid[curr.ltp.nToken.ToString()].DayHigh = curr.ltp.nDayHigh;
							Variables.cDGCXRateorderbookid[curr.ltp.nToken.ToString()].DayLow = curr.ltp.nDayLow;
							Variables.cDGCXRateorderbookid[curr.ltp.nToken.ToString()].DayOpen = curr.ltp.nDayOpen;
						}
						else if (curr.ltp.nOpenintrest != 0.00M)
						{
							Variables.cDGCXRateorderbookid[curr.ltp.nToken.ToString()].Openintrest = curr.ltp.nOpenintrest;
						}
					}
					else if (curr.sSegment == "BSECOM" && Variables.cBSECOMRate.ContainsKey(curr.ltp.nToken))
					{
						if (curr.ltp.nToken != 0 && Variables.cBSECOMRate.ContainsKey(curr.ltp.nToken))
						{
							Variables.cBSECOMRate[curr.ltp.nToken].Ltp = Convert.ToDouble(curr.ltp.nLtp);
							Variables.cBSECOMRate[curr.ltp.nToken].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
							Variables.cBSECOMRate[curr.ltp.nToken].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
						}
					}
					else if (curr.sSegment == "NSECOM" && Variables.cNSECOMRate.ContainsKey(curr.ltp.nToken) && curr.ltp.nToken != 0 && Variables.cNSECOMRate.ContainsKey(curr.ltp.nToken))
					{
						Variables.cNSECOMRate[curr.ltp.nToken].Ltp = Convert.ToDouble(curr.ltp.nLtp);
						Variables.cNSECOMRate[curr.ltp.nToken].VolumeTraded = Convert.ToDouble(curr.ltp.nTotalTradedVolume);
						Variables.cNSECOMRate[curr.ltp.nToken].ValueTraded = Convert.ToDouble(curr.ltp.nTotalTradedValue);
					}
					// Stamps the segment's last broadcast time for every dequeued node of a known
					// segment, whether or not a rate entry was updated.
					if (Variables.cSegmentInfo.ContainsKey(curr.sSegment))
					{
						Variables.cSegmentInfo[curr.sSegment].BcastTime = DateTime.Now;
					}
					// sIndex holds field 4 of the packet. When it is non-empty, the node also
					// updates an index entry keyed by segment plus the upper-cased name; segment
					// "NSEEQ" with name "abc" gives "NSEEQABC". Only existing entries change.
					if (curr.ltp.sIndex != string.Empty && curr.sSegment != "NCDEX" )
					{
						// Creates an empty dictionary if none exists, so the lookup below simply
						// misses.
						if (Variables.cIndexData == null)
						{
							Variables.cIndexData = new ConcurrentDictionary<string, IndexData>();
						}
						IndexData idxData;
						if (Variables.cIndexData.TryGetValue(curr.sSegment + curr.ltp.sIndex.ToUpper(), out idxData))
						{
							idxData.IndexValue = curr.ltp.nLtp;
							idxData.IndexPerChange = curr.ltp.nIndexPerChange;
						}
					}
				}
				catch (Exception exn)
				{
					Console.WriteLine(exn.Message);
				}
			}
		}

		/// <summary>
		/// Queues saved prices from table rmsc_saveltp. It proceeds only while Variables.SavedLtp
		/// is true and the SAVEDLTP app setting is "Y", and it clears the flag first so later calls
		/// skip. The query excludes rows whose token or ltp is '0'. Each remaining row becomes a
		/// node through the DataRow constructor, and then the drainer is started.
		/// </summary>
		public void ReadsavedRate()
		{
			OracleConnection mConn = null;
			MyLinkList newNode = null;
			DataSet dsSaveLtp = new DataSet();
			DataAccess.OracleDataAccess.GetConnection(ref mConn);
			if (Variables.SavedLtp && System.Configuration.ConfigurationManager.AppSettings["SAVEDLTP"] == "Y")
			{
				Variables.SavedLtp = false;
				try
				{
					LogWriter.UpdateStatusMessage("Team Alert Master Start Loading");
					OracleDataAdapter da = new OracleDataAdapter("select * from rmsc_saveltp where token != '0' and ltp != '0'", mConn);
					da.Fill(dsSaveLtp, "Rate");
					foreach (DataRow dr in dsSaveLtp.Tables["Rate"].Rows)
					{
						newNode = new MyLinkList(dr);
						if (newNode.nError == 0)
						{
							if (Front == null)
							{
								Front = newNode;
								Rear = Front;
							}
							else
							{
								Rear.link = newNode;
								Rear = newNode;
							}
						}
					}
					if ((_Thread1 == null || _Thread1.ThreadState != ThreadState.Running))
					{
						_Thread1 = new Thread(UpdateLTP);
						_Thread1.Start();
					}
				}
				catch (Exception e)
				{
					LogWriter.WriteLog(e);
					mConn.Close();
				}
				finally
				{
					// Closes the connection whether loading succeeded or failed.
					mConn.Close();
				}
			}
		}
	}

	/// <summary>
	/// Queue node holding one parsed price update (ltp), its segment code and a link to the next
	/// node. nError is 1 when construction threw, and such nodes are never queued.
	/// </summary>
	public class MyLinkList
	{
		public LTPData ltp;
		public MyLinkList link;
		public string sSegment;
		public int nError;

		/// <summary>
		/// Parses a datagram as ASCII split on '$'. The fields are: [0] segment, [1] numeric token,
		/// [2] price, [3] volume, [4] index name or text token, [5] last update, [6] index percent
		/// change, [7] traded value, and for NSEFO or DGCX [8..12] open interest, open, high, low,
		/// close. For example, "NSEEQ$22$101.50$500$$t$$50750" gives segment NSEEQ, token 22,
		/// TokenChar "0", volume 500, no index and value 50750. Fewer than seven fields leaves ltp
		/// null.
		/// </summary>
		public MyLinkList(byte[] data)
		{
			try
			{
				string[] arr = Encoding.ASCII.GetString(data).Split('$');
				if (arr.Length >= 7)
				{
					ltp = new LTPData();
					sSegment = arr[0];
					ltp.nLtp = decimal.Parse(arr[2]);

					// An empty field 4 means the token is numeric; a non-numeric field 1 leaves
					// nToken at 0 because of TryParse.
					if (arr[4] == string.Empty)
					{
						ltp.nToken = 0;
						int.TryParse(arr[1],out ltp.nToken);
						ltp.TokenChar = "0";
					}
					else
					{
						// A non-empty field 4 is taken as a text token and, below, also as the
						// index name.
						ltp.nToken = 0;
						ltp.TokenChar = arr[4];
					}

					if (arr[3] == string.Empty)
						ltp.nTotalTradedVolume = 0;
					else ltp.nTotalTradedVolume = decimal.Parse(arr[3]);
					ltp.sIndex = arr[4];
					ltp.sLastUpdate = arr[5];
					// Field 6 is parsed only when there is an index name, so it may be empty
					// otherwise.
					if (ltp.sIndex != string.Empty)
					{
						ltp.nIndexPerChange = decimal.Parse(arr[6]);
					}
					ltp.nTotalTradedValue = decimal.Parse(arr[7]);
					if (sSegment == "NSEFO" && arr.Length >= 12)
					{
						ltp.nOpenintrest = decimal.Parse(arr[8]);
						ltp.nDayOpen = decimal.Parse(arr[9]);
						ltp.nDayHigh = decimal.Parse(arr[10]);
						ltp.nDayLow = decimal.Parse(arr[11]);
						ltp.nDayClose = decimal.Parse(arr[12]);
					}
					if (sSegment == "DGCX" && arr.Length >= 12)
					{
						ltp.nOpenintrest = decimal.Parse(arr[8]);
						ltp.nDayOpen = decimal.Parse(arr[9]);
						ltp.nDayHigh = decimal.Parse(arr[10]);
						ltp.nDayLow = decimal.Parse(arr[11]);
						ltp.nDayClose = decimal.Parse(arr[12]);
					}
				}
			}
			catch (Exception exn)
			{
				LogWriter.WriteLog(exn);
				nError = 1;
			}
		}
		//for saved ltp
		public MyLinkList(DataRow dr)
		{
			try
			{
				ltp = new LTPData();
				sSegment = dr["SEGMENT"].ToString().Trim();
				ltp.nLtp = decimal.Parse(dr["LTP"].ToString());
				ltp.nToken = 0;
				if (int.TryParse(dr["TOKEN"].ToString().Trim(),out ltp.nToken))
				{
					ltp.TokenChar = "0";
				}
				else
				{
					ltp.nToken = 0;
					ltp.TokenChar = dr["TOKEN"].ToString().Trim();
				}
				ltp.nTotalTradedVolume = 0;
				ltp.sIndex = string.Empty;
				ltp.sLastUpdate = string.Empty;
				ltp.nIndexPerChange = 0.00M;
				ltp.nTotalTradedValue = 0.00M;
			}
			catch (Exception exn)
			{
				LogWriter.WriteLog(exn);
				nError = 1;
			}
		}
	}
	/// <summary>
	/// Plain carrier of one update's parsed fields; numeric fields left unset stay zero and unset
	/// strings stay null.
	/// </summary>
	public class LTPData
	{
		public int nToken;
		public decimal nLtp;
		public string sIndex;
		public string sLastUpdate;
		public decimal nIndexPerChange;
		public decimal nTotalTradedVolume;
		public decimal nTotalTradedValue;
		public string TokenChar;
		public decimal nOpenintrest;
		public decimal nDayHigh;
		public decimal nDayLow;
		public decimal nDayOpen;
		public decimal nDayClose;
	}

}
