/*
 * Computes futures and options totals and exposure for one exchange and symbol from the shared
 * net-position dictionary. It then tests the configured position alerts, which are Dynamic LINQ
 * filter strings, against the shared position-limit records, and emails an HTML table when one
 * matches. Control runs from refreslimit to Calculatelimits, then GenerateAlert, then GetMessage
 * and sendsmtpalert. The per-instance alerts dictionary carries state between calls: the first
 * match only records an alert, the next match sends it once, and it can fire again only after its
 * reset expression matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RMS.Logs;
using System.Linq.Expressions;
using RMS.Global;
using System.Linq.Dynamic.Core;
using System.Data;


namespace RMS.Reports
{
    public class PositionLimit
    {
        string _Symbol;
        double _Expposurefut;
        double _Expposureopt;
        string _Exchange;
        int _Tmopl;
        bool _Voilation;
        bool _sendalert;
        int _Tmpl;
        int _Mwpl;
        int _TMTmopl;
        int _TMTmpl;
        int _tmOi;
        int _TMtmoi;
        /// <summary>
        /// Sample records used only by ValidateExpression; it is built on that method's first call
        /// and kept afterwards.
        /// </summary>
        public Dictionary<string, PositionLimit> pld;
        /// <summary>
        /// Keyed by alert id followed by Symbol, with no exchange in the key; each value's Sended
        /// flag stops repeat emails.
        /// </summary>
        Dictionary<string, alertsgenerated> alerts = new Dictionary<string, alertsgenerated>();

        double _Exp;
        bool _isNewRec;
        public PositionLimit(string Exch, string Symb)
        {
            try
            {
                _Exchange = Exch;
                _Symbol = Symb;
            }
            catch (Exception err)
            {
                LogWriter.WriteLog(this, err);
            }
        }

        public PositionLimit() 
        {
         
        }

        //Recalculate the position Limits
        public void refreslimit(NetQtyChangedArgs e)
        {
            Calculatelimits(e);
        }

        public void Calculatelimits(NetQtyChangedArgs e)
        {
            try
            {
                // The gate uses this instance's Exchange, while the sums below filter positions by
                // e.Exch and e.Symbol.
                if (!Variables.cSegmentInfo.ContainsKey(Exchange)  || Variables.cSegmentInfo[Exchange].PositionAlert != "Y")
                {
                    return;
                }

                int Fcq=0;
                int Ocq=0;
                // Totals are computed only when cFONETPosition is set; otherwise every total and
                // exposure keeps its earlier value.
                if (Variables.cFONETPosition != null)
                {
                    // Long and short calls and puts are each valued as the absolute NetQty times
                    // SpotLtp.
                    double ceonlongnetqty = Variables.cFONETPositionExchange.Values.Where(x => x.Segment == e.Exch && x.Symbol == e.Symbol && x.OptionType == "CE" && x.NetQty > 0).Sum(x => Math.Abs(x.NetQty) * x.SpotLtp);
                    double ponlongnetqty = Variables.cFONETPositionExchange.Values.Where(x => x.Segment == e.Exch && x.Symbol == e.Symbol && x.OptionType == "PE" && x.NetQty > 0).Sum(x => Math.Abs(x.NetQty) * x.SpotLtp);

                    double ceonshortnetqty = Variables.cFONETPositionExchange.Values.Where(x => x.Segment == e.Exch && x.Symbol == e.Symbol && x.OptionType == "CE" && x.NetQty < 0).Sum(x => Math.Abs(x.NetQty) * x.SpotLtp);
                    double ponshortnetqty = Variables.cFONETPositionExchange.Values.Where(x => x.Segment == e.Exch && x.Symbol == e.Symbol && x.OptionType == "PE" && x.NetQty < 0).Sum(x => Math.Abs(x.NetQty) * x.SpotLtp);
                    // Long calls and short puts offset long puts and short calls. For example,
                    // long CE 100 x 500 = 50,000, short PE 50 x 500 = 25,000 and long PE 20 x 500
                    // = 10,000 give |75,000 - 10,000| = 65,000.
                    Expposureopt = Math.Abs((ceonlongnetqty + ponshortnetqty) - (ponlongnetqty + ceonshortnetqty));
                    // Futures rows have OptionType "FX" and are valued at Ltp rather than SpotLtp.
                    var Fndata = Variables.cFONETPositionExchange.Values.Where(x => x.Segment == e.Exch && x.Symbol == e.Symbol && x.OptionType == "FX").ToList();
                    Fcq = Fndata.Sum(x => Math.Abs(x.NetQty));

                    Expposurefut = Fndata.Sum(x => Math.Abs(x.NetQty) * x.Ltp);
                    // Every row that is not "FX" counts as an option contract, so each row lands
                    // in either Fcq or Ocq.
                    Ocq = Variables.cFONETPositionExchange.Values.Where(x => x.Segment == e.Exch && x.Symbol == e.Symbol && x.OptionType != "FX").ToList().Sum(x => Math.Abs(x.NetQty));

                        // With Fcq = 300 and Ocq = 170, TMTmopl and TMtmoi become 470 and TMTmpl
                        // becomes 300.
                        TMTmopl = Ocq + Fcq;
                    TMTmpl = Fcq;
                    Exposure = Expposurefut + Expposureopt;
                    TMtmoi = Ocq + Fcq;
                    // Alerts are tested only after all totals are set.
                    GenerateAlert();

                }
            }
            catch (Exception err)
            {
                RMS.Logs.LogWriter.WriteLog(this, err);
            }
        }

        /// <summary>
        /// Returns "Verified" when the Dynamic LINQ string parses against PositionLimit members, or
        /// else the parser's error text. It returns "" for an empty string, once the sample records
        /// exist.
        /// </summary>
        public string ValidateExpression(string exp)
        {
            string message = "";
            try
            {
                if (pld == null)
                {
                    pld =  new Dictionary<string, PositionLimit>();
                    // One sample record with every limit set to 100 gives the parser a typed
                    // source for the expression.
                    PositionLimit p = new PositionLimit();
                    p.Exchange = "NSEFO";
                    p.Symbol = "ACC";

                    p.tmOi = 100;
                    p.Tmopl = 100;
                    p.Tmpl = 100;

                    p.TMtmoi = 100;
                    p.TMTmpl = 100;
                    p.TMTmopl = 100;
                    p.Mwpl = 100;
                    
                    pld.Add(p.Exchange + p.Symbol, p);
                    try
                    {
                        // Dynamic LINQ parses the string when Where is called, so name and syntax
                        // errors throw here. The query is never enumerated, so errors that occur
                        // only during evaluation are not caught.
                        pld.Values.AsQueryable().Where(exp);

                        message = "Verified";
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;                       
                    }
                }
                else
                {
                    // The empty check applies only once pld exists; on the first call an empty
                    // string goes straight to Where.
                    if (exp != string.Empty)
                    {
                        try
                        {
                            pld.Values.AsQueryable().Where(exp);

                            message = "Verified";
                        }
                        catch (Exception ex)
                        {
                            message = ex.Message;                        
                        }
                    }
                }
            }
            catch (Exception err)
            {
                LogWriter.WriteLog(this, err);
            }
            return message;
        }

        void sendsmtpalert(string subject, string Expresion)
        {
            try
            {
                // An empty recipient list sends nothing.
                if (Variables.ToMailids == "")
                {
                    return;
                }
                if (Variables.cEmailSender == null)
                {
                    // The sender is created lazily and shared through Variables.
                    Variables.cEmailSender = new RMS.Communication.EmailSender();
                }
                RMS.Communication.MAPI ms = new RMS.Communication.MAPI64();
                // Each comma-separated piece is added as-is, without trimming.
                foreach (string s in Variables.ToMailids.Split(','))
                {
                    ms.AddRecipientTo(s);
                }
                ms.strBody = Expresion;

                ms.strSubject = subject;
                Variables.cEmailSender.SendEmail(ms);
            }
            catch (Exception err)
            {
                LogWriter.WriteLog(this, err);
            }
        }

        void GenerateAlert()
        {
            string headder = "<html><head><style>table, th, td {border: 1px solid green;border-collapse: collapse;}</style></head><body><table style='width:80%'>";
            alertsgenerated agd = null;

            string FotterMessage = "</table></body></html>";
            try
            {
                if (Variables.CAlertList == null)
                {
                    Variables.CAlertList = new List<RMS.Communication.AlertGenerate>();
                }

                // Alert types match "Position Alert" case-insensitively, and only enabled alerts
                // are used. Fresh alertsgenerated objects are built on each call, so the sent
                // state lives only in the alerts dictionary.
                var agc = Variables.CAlert.Where(x => x.Value.Alerttype.ToUpper() == "Position Alert".ToUpper() && x.Value.Enabled == true).Select(al => new alertsgenerated() { id = al.Value.Alertid, Expression = al.Value.AlertExpression, ResetExpression = al.Value.ResetExpression, Message = al.Value.Message }).ToList();
                foreach (alertsgenerated r in agc)
                {
                    if (alerts.ContainsKey(r.id.ToString()+Symbol))
                    {
                        // A matching reset expression removes the recorded alert. If the main
                        // expression also matches in the same call, the alert is recorded again as
                        // unsent.
                        if (Variables.cPositionlimitalt.Values.Where(x => x.Exchange == Exchange && x.Symbol == Symbol).AsQueryable().Where(r.ResetExpression).Count() > 0)
                        {
                            alerts.Remove(r.id.ToString() + Symbol);                            
                        }
                    }

                    // The expression is applied to the shared cPositionlimitalt records for this
                    // exchange and symbol, not to this instance directly; any match counts.
                    if (Variables.cPositionlimitalt.Values.Where(x => x.Exchange == Exchange && x.Symbol == Symbol).AsQueryable().Where(r.Expression).Count() > 0)
                    {
                        RMS.Communication.AlertGenerate al = new RMS.Communication.AlertGenerate();
                        // The id is one more than the list count, taken before this alert is
                        // added.
                        al.alertid = Variables.CAlertList.Count + 1;
                        al.AlertTime = DateTime.Now;
                        al.Clientcd = Exchange + " " + Symbol;
                        al.Expression = r.Expression;
                        al.Alerttype = "Position Alert";
                        // The first match only records the alert as unsent; nothing is sent or
                        // listed yet.
                        if (!alerts.ContainsKey(r.id.ToString()+Symbol))
                        {
                            r.Sended = false;
                            alerts.Add(r.id.ToString() + Symbol, r);
                        }
                        else
                        {
                            if (alerts.TryGetValue(r.id.ToString() + Symbol, out agd))
                            {
                                // On a later match, an unsent alert is marked sent, listed and
                                // emailed, and it is not sent again until it is reset.
                                if (agd.Sended == false)
                                {
                                    agd.Sended = true;
                                    Variables.CAlertList.Add(al);
                                    // With a '#' in the message, the subject uses the text before
                                    // the first '#', followed by the symbol and the long date.
                                    if (r.Message.Contains('#'))
                                    {
                                        sendsmtpalert((r.Message.Split('#')[0]) + " " + Symbol +" " + DateTime.Now.ToLongDateString(), headder + GetMessage(r) + FotterMessage);
                                    }
                                    else
                                    {
                                        sendsmtpalert(r.Message + " " + Symbol + " " + DateTime.Now.ToLongDateString(), headder + GetMessage(r) + FotterMessage);
                                    }
                                }
                            }

                        }

                    }

                }
            }
            catch (Exception err)
            {
               RMS.Logs.LogWriter.WriteLog(this, err);                
            }
        }

        /// <summary>
        /// Each setter below assigns only when the value differs and has no other effect.
        /// </summary>
        public bool sendalert
        {
            get { return _sendalert; }
            set { if (_sendalert == value) { return;} _sendalert = value; }
        }

        public bool Voilation
        {
            get { return _Voilation; }
            set { if (_Voilation == value) { return; } _Voilation = value; }
        }

        public bool isNewRec
        {
            get { return _isNewRec; }
            set { if (_isNewRec == value) { return; } _isNewRec = value; }
        }

        public double Exposure
        {
            get { return _Exp; }
            set { if (_Exp == value) { return; } _Exp = value; }
        }

        public string Symbol
        {
            get { return _Symbol; }
            set { if (_Symbol == value) { return; } _Symbol = value; }
        }

        public string Exchange
        {
            get { return _Exchange; }
            set { if (_Exchange == value) { return; } _Exchange = value; }
        }

        public int Tmopl
        {
            get { return _Tmopl; }
            set { if (_Tmopl == value) { return; } _Tmopl = value; }
        }

        public int Tmpl
        {
            get { return _Tmpl; }
            set { if (_Tmpl == value) { return; } _Tmpl = value; }
        }

        public int Mwpl
        {
            get { return _Mwpl; }
            set { if (_Mwpl == value) { return; } _Mwpl = value; }
        }

        public int TMTmopl
        {
            get { return _TMTmopl; }
            set { if (_TMTmopl == value) { return; } _TMTmopl = value; }
        }

        public int TMTmpl
        {
            get { return _TMTmpl; }
            set { if (_TMTmpl == value) { return; } _TMTmpl = value; }
        }

        public int tmOi
        {
            get { return _tmOi; }
            set { if (_tmOi == value) { return; } _tmOi = value; }
        }

        public int TMtmoi
        {
            get { return _TMtmoi; }
            set { if (_TMtmoi == value) { return; } _TMtmoi = value; }
        }
        public string Message
        {
            get
            {
                // Uses the position-limit table when Mwpl is non-zero or the exchange is one of
                // the listed currency or commodity segments; otherwise it uses the fixed
                // exposure-limit rows.
                if (Mwpl != 0 || Exchange == "NSECD" || Exchange == "BSECD" || Exchange == "MCXCD" || Exchange == "MCX" || Exchange == "NCDEX")
                {
                    if (Mwpl != 0)
                    {
                        // Mwpl is shown here; the next branch shows "N.A." in its place.
                        return " <tr><td><b>Trading Memberwise Position Limit(Futures and Option contracts )</b></td><td align='right'>" + Tmopl.ToString("n0") + "</td></tr><tr><td><b> Trading Memberwise Position Limit(Futures contracts )</b></td><td  align='right'>" + Tmpl.ToString("n0") + "</td></tr><tr><td><b> Market Wide Position Limits (for Derivative Contracts on Underlying Stocks)</b></td><td align='right'>" + Mwpl.ToString("n0") + "</td></tr><tr><td><b> Your Position (Futures and Option contracts )</b></td><td  align='right'>" + TMTmopl.ToString("n0") + "</td></tr><tr><td><b> Your Position (Futures contracts )</b></td><td  align='right'>" + TMTmpl.ToString("n0") + "</td></tr>";
                    }
                    else
                    {
                        return " <tr><td><b>Trading Memberwise Position Limit(Futures and Option contracts )</b></td><td  align='right'>" + Tmopl.ToString("n0") + "</td></tr><tr><td><b> Trading Memberwise Position Limit(Futures contracts )</b></td><td  align='right'>" + Tmpl.ToString("n0") + "</td></tr><tr><td><b> Market Wide Position Limits (for Derivative Contracts on Underlying Stocks)</b></td><td  align='right'>N.A.</td></tr><tr><td><b> Your Position (Futures and Option contracts )</b></td><td align='right'>" + TMTmopl.ToString("n0") + "</td></tr><tr><td><b> Your Position (Futures contracts )</b></td><td  align='right'>" + TMTmpl.ToString("n0") + "</td></tr>";
                    }
                }
                else
                {
                    // The limit figure is fixed text, and only the Exposure cell varies.
                    return "<tr><td><b> Trading Memberwise Exposure Limit(Index Futures and Index Option contracts )</b></td><td  align='right'>4,000,000,000</td></tr><tr><td><b> Your Exposure (Index Futures and Index Option contracts)</b></td><td  align='right'>" + Exposure.ToString("n0") + "</td></tr>";
                }
            }
        }

        /// <summary>
        /// Builds the table rows of the alert email, wrapped in the HTML header and footer by
        /// GenerateAlert. The position-limit branches match the Message property; only the exposure
        /// branch reads the alert's message.
        /// </summary>
        public string GetMessage(alertsgenerated agd)
        {
            if (Mwpl != 0 || Exchange == "NSECD" || Exchange == "BSECD" || Exchange == "MCXCD" || Exchange == "MCX" || Exchange == "NCDEX")
            {
                if (Mwpl != 0)
                {
                    return " <tr><td><b>Trading Memberwise Position Limit(Futures and Option contracts )</b></td><td align='right'>" + Tmopl.ToString("n0") + "</td></tr><tr><td><b> Trading Memberwise Position Limit(Futures contracts )</b></td><td  align='right'>" + Tmpl.ToString("n0") + "</td></tr><tr><td><b> Market Wide Position Limits (for Derivative Contracts on Underlying Stocks)</b></td><td align='right'>" + Mwpl.ToString("n0") + "</td></tr><tr><td><b> Your Position (Futures and Option contracts )</b></td><td  align='right'>" + TMTmopl.ToString("n0") + "</td></tr><tr><td><b> Your Position (Futures contracts )</b></td><td  align='right'>" + TMTmpl.ToString("n0") + "</td></tr>";
                }
                else
                {
                    return " <tr><td><b>Trading Memberwise Position Limit(Futures and Option contracts )</b></td><td  align='right'>" + Tmopl.ToString("n0") + "</td></tr><tr><td><b> Trading Memberwise Position Limit(Futures contracts )</b></td><td  align='right'>" + Tmpl.ToString("n0") + "</td></tr><tr><td><b> Market Wide Position Limits (for Derivative Contracts on Underlying Stocks)</b></td><td  align='right'>N.A.</td></tr><tr><td><b> Your Position (Futures and Option contracts )</b></td><td align='right'>" + TMTmopl.ToString("n0") + "</td></tr><tr><td><b> Your Position (Futures contracts )</b></td><td  align='right'>" + TMTmpl.ToString("n0") + "</td></tr>";
                }
            }
            else
            {
                // A '#' message is read as subject#limit label#exposure label#limit value, so it
                // needs at least four parts. With fewer, this throws, and the exception is logged
                // by GenerateAlert's catch.
                if (agd.Message.Contains('#'))
                {
                    // For example, "Breach#Option Limit#Your Option Exposure#500,000" contains
                    // "OPTION", so its rows show Option Limit with 500,000 and Your Option
                    // Exposure with Expposureopt. Any other label shows Expposurefut instead.
                    if (agd.Message.Split('#')[1].ToUpper().Contains("OPTION"))
                    {
                        return  "<tr><td><b> " + (agd.Message.Split('#')[1]) + "</b></td><td  align='right'> " + agd.Message.Split('#')[3] + "</td></tr><tr><td><b>  " + agd.Message.Split('#')[2] + "</b></td><td  align='right'>" + Expposureopt.ToString("n0") + "</td></tr>";
                    }
                    else
                    {
                        return  "<tr><td><b> " + (agd.Message.Split('#')[1]) + "</b></td><td  align='right'> " + agd.Message.Split('#')[3] + "</td></tr><tr><td><b>  " + agd.Message.Split('#')[2] + "</b></td><td  align='right'>" + Expposurefut.ToString("n0") + "</td></tr>";
                    }
                }
                else
                {
                    return "<tr><td><b> Trading Memberwise Exposure Limit(Index Futures and Index Option contracts )</b></td><td  align='right'>4,000,000,000</td></tr><tr><td><b> Your Exposure (Index Futures and Index Option contracts)</b></td><td  align='right'>" + Exposure.ToString("n0") + "</td></tr>";
                }

            }




        }
        public double Expposurefut
        {
            get { return _Expposurefut; }
            set { if (_Expposurefut == value) { return; } _Expposurefut = value; }
        }
        public double Expposureopt
        {
            get { return _Expposureopt; }
            set { if (_Expposureopt == value) { return; } _Expposureopt = value; }
        }

        

    }
}
