/*
 * Builds a derivatives net-position report for one caller. It reads shared in-memory position and
 * client dictionaries under RMS.Global.Variables and flattens each matching entry into a
 * FoNetPosition. A tilde-prefixed ADMIN user name reads the exchange-level position set and fills
 * in fixed branch data. Otherwise userinfo chooses how the client master is filtered and joined to
 * the client-level position set. Every branch copies the same fields and derives TokenSymbol the
 * same way, so a field added to FoNetPosition must be added to all seven projections. Any
 * exception is logged, and the whole reply becomes null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WcfRmsService
{
	public partial class RmsService : IRmsService
	{
		/// <summary>
		/// Each call returns a new list. The caller gets null, not an empty list, when userinfo
		/// matches no case or when any step throws. An empty list means the filters ran but nothing
		/// matched. UserName serves two roles: it is the tilde-separated admin marker, and it is
		/// the value compared against client-master fields in the filtered cases.
		/// </summary>
		List<FoNetPosition> IRmsService.GetFoNetPosition(string userinfo, string UserName)
		{
			// Stays null until a ToList call finishes, so a failure partway through a query never
			// leaves a partial list to return.
			List<FoNetPosition> result = null;
			// Every query ends in ToList inside this block. Lazy LINQ evaluation, the per-row
			// compute_greeks call and the Substring calls in TokenSymbol therefore all run here,
			// and their exceptions reach the catch. A null UserName also fails here, on Contains.
			try
			{
				// Checked before userinfo, so a name such as "ADMIN~x" takes this path whatever
				// userinfo holds. The comparison is case-sensitive: "admin~x" falls through to the
				// switch. A name without a tilde never reaches Split.
				if (UserName.Contains("~") && UserName.Split('~')[0] == "ADMIN")
				{
					// Reads cFONETPositionExchange rather than cFONETPosition and never consults
					// the client master, so rows appear even for client codes the master lacks. No
					// NetValue filter applies on this path.
					result = (from ml in RMS.Global.Variables.cFONETPositionExchange
					select new FoNetPosition
					{
						// With no master row, Name repeats the client code and Branch and Region
						// are fixed to "HO". TokenSymbol starts with Symbol and the expiry
						// formatted "yyMMM" in upper case. If the first three InstrumentType
						// letters are "FUT", it appends those letters; otherwise it appends the
						// strike's default string and the upper-cased OptionType. For example,
						// Symbol "ABC", strike 100 and OptionType "ce" give "ABC" + expiry part +
						// "100" + "CE", while InstrumentType "FUTIDX" ends the token in "FUT". MMM
						// uses the current culture's month abbreviation. An InstrumentType shorter
						// than three characters throws and nulls the whole result.
						Client = ml.Value.Client,
						Branch = "HO",
						Region = "HO",
						Name = ml.Value.Client,
						Segment = ml.Value.Segment,
						InstrumentType = ml.Value.InstrumentType,
						Symbol = ml.Value.Symbol,
						ExpiryDate = ml.Value.ExpiryDate,
						OptionType = ml.Value.OptionType,
						StrikePrice = ml.Value.StrikePrice,
						BfQty = ml.Value.BfQty,
						BfRate = ml.Value.BfRate,
						BuyQty = ml.Value.BuyQty,
						BuyUnit = ml.Value.BuyUnit,
						BuyValue = ml.Value.BuyValue,
						SellQty = ml.Value.SellQty,
						SellUnit = ml.Value.SellUnit,
						SellValue = ml.Value.SellValue,
						NetQty = ml.Value.NetQty,
						NetUnit = ml.Value.NetUnit,
						NetValue = ml.Value.NetValue,
						MTM = ml.Value.MTM,
						DayMTM = ml.Value.DayMTM,
						DayBuyQty = ml.Value.DayBuyQty,
						DayBuyValue = ml.Value.DayBuyValue,
						DaySellQty = ml.Value.DaySellQty,
						DaySellValue = ml.Value.DaySellValue,
						DayNetQty = ml.Value.DayNetQty,
						DayNetValue = ml.Value.DayNetValue,
						DayBuyUnit = ml.Value.DayBuyUnit,
						DaySellUnit = ml.Value.DaySellUnit,
						DayNetUnit = ml.Value.DayNetUnit,
						FlagChange = ml.Value.Flags,
						NetChange = ml.Value.NetChange,
						PreLtp = ml.Value.PreLtp,
						Ltp = ml.Value.Ltp,
						STT = ml.Value.STT,
						Charges = ml.Value.ChagesApplicable,
						cDelta = ml.Value.compute_greeks(),
						DeltaQty = ml.Value.Delta,
						SpotLtp = ml.Value.SpotLtp,
						MktLot = ml.Value.LotSize,
						SetType = ml.Value.Settype,
						AsmDn = ml.Value.Asmdn,
						AsmUp = ml.Value.AsmUp,
						TokenSymbol = ((!(ml.Value.InstrumentType.Substring(0, 3) == "FUT")) ? (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.StrikePrice.ToString() + ml.Value.OptionType.ToUpper()) : (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.InstrumentType.Substring(0, 3).ToUpper())),
						DeliveryMargin = ml.Value.DeliveryMargin
					}).ToList();
				}
				else
				{
					// Matched against exact upper-case labels. An unlisted or null userinfo hits
					// no case, so the method returns null.
					switch (userinfo)
					{
					// Restricts positions to the client codes listed for this user in CUserinfo.
					// The lookup by UserName happens when ToList runs the query, so a failure
					// there is caught like any other.
					case "CUSTOM":
						// Each clintinfo entry is trimmed before it is compared with the
						// position's client code, so " C1 " still matches "C1". Join emits one row
						// per matching pair, so a code listed twice yields its positions twice.
						result = (from ml in (from pos in RMS.Global.Variables.cFONETPosition
						join uc in RMS.Global.Variables.CUserinfo[UserName].clintinfo on pos.Value.Client equals uc.Trim()
						select new
						{
							// Carries the position and the matched code forward; only ml is read
							// afterwards. The second join, to cClientMaster, drops positions whose
							// client has no master entry.
							ml = pos,
							uc = uc
						}) join c in RMS.Global.Variables.cClientMaster on ml.ml.Value.Client equals c.Value.ClientCode
						select new FoNetPosition
						{
							// Branch, Region and Name come from the client master here and in
							// every following case, unlike the exchange path. Unlike the filtered
							// cases further down, positions with zero NetValue are kept.
							// TokenSymbol follows the same rule as on the exchange path.
							Client = ml.ml.Value.Client,
							Branch = c.Value.BranchCode,
							Region = c.Value.Region,
							Name = c.Value.ClientName,
							Segment = ml.ml.Value.Segment,
							InstrumentType = ml.ml.Value.InstrumentType,
							Symbol = ml.ml.Value.Symbol,
							ExpiryDate = ml.ml.Value.ExpiryDate,
							OptionType = ml.ml.Value.OptionType,
							StrikePrice = ml.ml.Value.StrikePrice,
							BfQty = ml.ml.Value.BfQty,
							BfRate = ml.ml.Value.BfRate,
							BuyQty = ml.ml.Value.BuyQty,
							BuyUnit = ml.ml.Value.BuyUnit,
							BuyValue = ml.ml.Value.BuyValue,
							SellQty = ml.ml.Value.SellQty,
							SellUnit = ml.ml.Value.SellUnit,
							SellValue = ml.ml.Value.SellValue,
							NetQty = ml.ml.Value.NetQty,
							NetUnit = ml.ml.Value.NetUnit,
							NetValue = ml.ml.Value.NetValue,
							DayBuyQty = ml.ml.Value.DayBuyQty,
							DayBuyValue = ml.ml.Value.DayBuyValue,
							DaySellQty = ml.ml.Value.DaySellQty,
							DaySellValue = ml.ml.Value.DaySellValue,
							DayNetQty = ml.ml.Value.DayNetQty,
							DayNetValue = ml.ml.Value.DayNetValue,
							DayBuyUnit = ml.ml.Value.DayBuyUnit,
							DaySellUnit = ml.ml.Value.DaySellUnit,
							DayNetUnit = ml.ml.Value.DayNetUnit,
							MTM = ml.ml.Value.MTM,
							DayMTM = ml.ml.Value.DayMTM,
							FlagChange = ml.ml.Value.Flags,
							NetChange = ml.ml.Value.NetChange,
							PreLtp = ml.ml.Value.PreLtp,
							Ltp = ml.ml.Value.Ltp,
							STT = ml.ml.Value.STT,
							Charges = ml.ml.Value.ChagesApplicable,
							cDelta = ml.ml.Value.compute_greeks(),
							DeltaQty = ml.ml.Value.Delta,
							SpotLtp = ml.ml.Value.SpotLtp,
							MktLot = ml.ml.Value.LotSize,
							SetType = ml.ml.Value.Settype,
							AsmDn = ml.ml.Value.Asmdn,
							AsmUp = ml.ml.Value.AsmUp,
							TokenSymbol = ((!(ml.ml.Value.InstrumentType.Substring(0, 3) == "FUT")) ? (ml.ml.Value.Symbol + ml.ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.ml.Value.StrikePrice.ToString() + ml.ml.Value.OptionType.ToUpper()) : (ml.ml.Value.Symbol + ml.ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.ml.Value.InstrumentType.Substring(0, 3).ToUpper())),
							DeliveryMargin = ml.ml.Value.DeliveryMargin
						}).ToList();
						break;
					// Returns every client-level position that has a client-master entry, with no
					// filter on UserName or NetValue.
					case "ADMIN":
						// This is an inner join, so positions for codes missing from cClientMaster
						// are dropped without any log entry.
						result = (from ml in RMS.Global.Variables.cFONETPosition
						join c in RMS.Global.Variables.cClientMaster on ml.Value.Client equals c.Value.ClientCode
						select new FoNetPosition
						{
							Client = ml.Value.Client,
							Branch = c.Value.BranchCode,
							Region = c.Value.Region,
							Name = c.Value.ClientName,
							Segment = ml.Value.Segment,
							InstrumentType = ml.Value.InstrumentType,
							Symbol = ml.Value.Symbol,
							ExpiryDate = ml.Value.ExpiryDate,
							OptionType = ml.Value.OptionType,
							StrikePrice = ml.Value.StrikePrice,
							BfQty = ml.Value.BfQty,
							BfRate = ml.Value.BfRate,
							BuyQty = ml.Value.BuyQty,
							BuyUnit = ml.Value.BuyUnit,
							BuyValue = ml.Value.BuyValue,
							SellQty = ml.Value.SellQty,
							SellUnit = ml.Value.SellUnit,
							SellValue = ml.Value.SellValue,
							NetQty = ml.Value.NetQty,
							NetUnit = ml.Value.NetUnit,
							NetValue = ml.Value.NetValue,
							MTM = ml.Value.MTM,
							DayMTM = ml.Value.DayMTM,
							DayBuyQty = ml.Value.DayBuyQty,
							DayBuyValue = ml.Value.DayBuyValue,
							DaySellQty = ml.Value.DaySellQty,
							DaySellValue = ml.Value.DaySellValue,
							DayNetQty = ml.Value.DayNetQty,
							DayNetValue = ml.Value.DayNetValue,
							DayBuyUnit = ml.Value.DayBuyUnit,
							DaySellUnit = ml.Value.DaySellUnit,
							DayNetUnit = ml.Value.DayNetUnit,
							FlagChange = ml.Value.Flags,
							NetChange = ml.Value.NetChange,
							PreLtp = ml.Value.PreLtp,
							Ltp = ml.Value.Ltp,
							STT = ml.Value.STT,
							Charges = ml.Value.ChagesApplicable,
							cDelta = ml.Value.compute_greeks(),
							DeltaQty = ml.Value.Delta,
							SpotLtp = ml.Value.SpotLtp,
							MktLot = ml.Value.LotSize,
							SetType = ml.Value.Settype,
							AsmDn = ml.Value.Asmdn,
							AsmUp = ml.Value.AsmUp,
							TokenSymbol = ((!(ml.Value.InstrumentType.Substring(0, 3) == "FUT")) ? (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.StrikePrice.ToString() + ml.Value.OptionType.ToUpper()) : (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.InstrumentType.Substring(0, 3).ToUpper())),
							DeliveryMargin = ml.Value.DeliveryMargin
						}).ToList();
						break;
					// This case and the four after it share one shape. Each filters the client
					// master on one field, comparing it with UserName after ToUpper on both sides.
					// It then inner-joins positions whose NetValue is not exactly 0.0. For
					// example, UserName "br1" matches BranchCode "BR1". A null value in the
					// compared field of any master entry throws during ToUpper, and the call
					// returns null.
					case "BRANCH":
						// The lambda parameter is named ml but holds a client-master pair; the
						// join below reuses the name ml for the position.
						result = (from c in RMS.Global.Variables.cClientMaster.Where((KeyValuePair<string, RMS.Masters.ClientDetail> ml) => ml.Value.BranchCode.ToUpper() == UserName.ToUpper())
						join ml in RMS.Global.Variables.cFONETPosition.Where((KeyValuePair<string, RMS.Reports.FONETPosition> ml) => ml.Value.NetValue != 0.0) on c.Value.ClientCode equals ml.Value.Client
						select new FoNetPosition
						{
							// The client master is the outer sequence of the join, so rows come
							// out in master order, with each client's positions together.
							Client = ml.Value.Client,
							Branch = c.Value.BranchCode,
							Region = c.Value.Region,
							Name = c.Value.ClientName,
							Segment = ml.Value.Segment,
							InstrumentType = ml.Value.InstrumentType,
							Symbol = ml.Value.Symbol,
							ExpiryDate = ml.Value.ExpiryDate,
							OptionType = ml.Value.OptionType,
							StrikePrice = ml.Value.StrikePrice,
							BfQty = ml.Value.BfQty,
							BfRate = ml.Value.BfRate,
							BuyQty = ml.Value.BuyQty,
							BuyUnit = ml.Value.BuyUnit,
							BuyValue = ml.Value.BuyValue,
							SellQty = ml.Value.SellQty,
							SellUnit = ml.Value.SellUnit,
							SellValue = ml.Value.SellValue,
							NetQty = ml.Value.NetQty,
							NetUnit = ml.Value.NetUnit,
							NetValue = ml.Value.NetValue,
							MTM = ml.Value.MTM,
							DayMTM = ml.Value.DayMTM,
							DayBuyQty = ml.Value.DayBuyQty,
							DayBuyValue = ml.Value.DayBuyValue,
							DaySellQty = ml.Value.DaySellQty,
							DaySellValue = ml.Value.DaySellValue,
							DayNetQty = ml.Value.DayNetQty,
							DayNetValue = ml.Value.DayNetValue,
							DayBuyUnit = ml.Value.DayBuyUnit,
							DaySellUnit = ml.Value.DaySellUnit,
							DayNetUnit = ml.Value.DayNetUnit,
							FlagChange = ml.Value.Flags,
							NetChange = ml.Value.NetChange,
							PreLtp = ml.Value.PreLtp,
							Ltp = ml.Value.Ltp,
							STT = ml.Value.STT,
							Charges = ml.Value.ChagesApplicable,
							cDelta = ml.Value.compute_greeks(),
							DeltaQty = ml.Value.Delta,
							SpotLtp = ml.Value.SpotLtp,
							MktLot = ml.Value.LotSize,
							SetType = ml.Value.Settype,
							AsmDn = ml.Value.Asmdn,
							AsmUp = ml.Value.AsmUp,
							TokenSymbol = ((!(ml.Value.InstrumentType.Substring(0, 3) == "FUT")) ? (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.StrikePrice.ToString() + ml.Value.OptionType.ToUpper()) : (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.InstrumentType.Substring(0, 3).ToUpper())),
							DeliveryMargin = ml.Value.DeliveryMargin
						}).ToList();
						break;
					// Compares ClientCode, so a client user sees only their own positions with
					// non-zero NetValue.
					case "CLIENT":
						result = (from c in RMS.Global.Variables.cClientMaster.Where((KeyValuePair<string, RMS.Masters.ClientDetail> ml) => ml.Value.ClientCode.ToUpper() == UserName.ToUpper())
						join ml in RMS.Global.Variables.cFONETPosition.Where((KeyValuePair<string, RMS.Reports.FONETPosition> ml) => ml.Value.NetValue != 0.0) on c.Value.ClientCode equals ml.Value.Client
						select new FoNetPosition
						{
							// Duplicate master entries with the same ClientCode would each pair
							// with the same positions, producing repeated rows.
							Client = ml.Value.Client,
							Branch = c.Value.BranchCode,
							Region = c.Value.Region,
							Name = c.Value.ClientName,
							Segment = ml.Value.Segment,
							InstrumentType = ml.Value.InstrumentType,
							Symbol = ml.Value.Symbol,
							ExpiryDate = ml.Value.ExpiryDate,
							OptionType = ml.Value.OptionType,
							StrikePrice = ml.Value.StrikePrice,
							BfQty = ml.Value.BfQty,
							BfRate = ml.Value.BfRate,
							BuyQty = ml.Value.BuyQty,
							BuyUnit = ml.Value.BuyUnit,
							BuyValue = ml.Value.BuyValue,
							SellQty = ml.Value.SellQty,
							SellUnit = ml.Value.SellUnit,
							SellValue = ml.Value.SellValue,
							NetQty = ml.Value.NetQty,
							NetUnit = ml.Value.NetUnit,
							NetValue = ml.Value.NetValue,
							MTM = ml.Value.MTM,
							DayMTM = ml.Value.DayMTM,
							DayBuyQty = ml.Value.DayBuyQty,
							DayBuyValue = ml.Value.DayBuyValue,
							DaySellQty = ml.Value.DaySellQty,
							DaySellValue = ml.Value.DaySellValue,
							DayNetQty = ml.Value.DayNetQty,
							DayNetValue = ml.Value.DayNetValue,
							DayBuyUnit = ml.Value.DayBuyUnit,
							DaySellUnit = ml.Value.DaySellUnit,
							DayNetUnit = ml.Value.DayNetUnit,
							FlagChange = ml.Value.Flags,
							NetChange = ml.Value.NetChange,
							PreLtp = ml.Value.PreLtp,
							Ltp = ml.Value.Ltp,
							STT = ml.Value.STT,
							Charges = ml.Value.ChagesApplicable,
							cDelta = ml.Value.compute_greeks(),
							DeltaQty = ml.Value.Delta,
							SpotLtp = ml.Value.SpotLtp,
							MktLot = ml.Value.LotSize,
							SetType = ml.Value.Settype,
							AsmDn = ml.Value.Asmdn,
							AsmUp = ml.Value.AsmUp,
							TokenSymbol = ((!(ml.Value.InstrumentType.Substring(0, 3) == "FUT")) ? (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.StrikePrice.ToString() + ml.Value.OptionType.ToUpper()) : (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.InstrumentType.Substring(0, 3).ToUpper())),
							DeliveryMargin = ml.Value.DeliveryMargin
						}).ToList();
						break;
					// Compares Region, so all clients of one region, across branches, are
					// returned.
					case "REGION":
						result = (from c in RMS.Global.Variables.cClientMaster.Where((KeyValuePair<string, RMS.Masters.ClientDetail> ml) => ml.Value.Region.ToUpper() == UserName.ToUpper())
						join ml in RMS.Global.Variables.cFONETPosition.Where((KeyValuePair<string, RMS.Reports.FONETPosition> ml) => ml.Value.NetValue != 0.0) on c.Value.ClientCode equals ml.Value.Client
						select new FoNetPosition
						{
							// Region in each row is the master's own casing, which may differ from
							// the casing of UserName.
							Client = ml.Value.Client,
							Branch = c.Value.BranchCode,
							Region = c.Value.Region,
							Name = c.Value.ClientName,
							Segment = ml.Value.Segment,
							InstrumentType = ml.Value.InstrumentType,
							Symbol = ml.Value.Symbol,
							ExpiryDate = ml.Value.ExpiryDate,
							OptionType = ml.Value.OptionType,
							StrikePrice = ml.Value.StrikePrice,
							BfQty = ml.Value.BfQty,
							BfRate = ml.Value.BfRate,
							BuyQty = ml.Value.BuyQty,
							BuyUnit = ml.Value.BuyUnit,
							BuyValue = ml.Value.BuyValue,
							SellQty = ml.Value.SellQty,
							SellUnit = ml.Value.SellUnit,
							SellValue = ml.Value.SellValue,
							NetQty = ml.Value.NetQty,
							NetUnit = ml.Value.NetUnit,
							NetValue = ml.Value.NetValue,
							MTM = ml.Value.MTM,
							DayMTM = ml.Value.DayMTM,
							DayBuyQty = ml.Value.DayBuyQty,
							DayBuyValue = ml.Value.DayBuyValue,
							DaySellQty = ml.Value.DaySellQty,
							DaySellValue = ml.Value.DaySellValue,
							DayNetQty = ml.Value.DayNetQty,
							DayNetValue = ml.Value.DayNetValue,
							DayBuyUnit = ml.Value.DayBuyUnit,
							DaySellUnit = ml.Value.DaySellUnit,
							DayNetUnit = ml.Value.DayNetUnit,
							FlagChange = ml.Value.Flags,
							NetChange = ml.Value.NetChange,
							PreLtp = ml.Value.PreLtp,
							Ltp = ml.Value.Ltp,
							STT = ml.Value.STT,
							Charges = ml.Value.ChagesApplicable,
							cDelta = ml.Value.compute_greeks(),
							DeltaQty = ml.Value.Delta,
							SpotLtp = ml.Value.SpotLtp,
							MktLot = ml.Value.LotSize,
							SetType = ml.Value.Settype,
							AsmDn = ml.Value.Asmdn,
							AsmUp = ml.Value.AsmUp,
							TokenSymbol = ((!(ml.Value.InstrumentType.Substring(0, 3) == "FUT")) ? (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.StrikePrice.ToString() + ml.Value.OptionType.ToUpper()) : (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.InstrumentType.Substring(0, 3).ToUpper())),
							DeliveryMargin = ml.Value.DeliveryMargin
						}).ToList();
						break;
					// Compares GroupClient, so every client whose master entry names UserName as
					// its group is included.
					case "GROUP":
						result = (from c in RMS.Global.Variables.cClientMaster.Where((KeyValuePair<string, RMS.Masters.ClientDetail> ml) => ml.Value.GroupClient.ToUpper() == UserName.ToUpper())
						join ml in RMS.Global.Variables.cFONETPosition.Where((KeyValuePair<string, RMS.Reports.FONETPosition> ml) => ml.Value.NetValue != 0.0) on c.Value.ClientCode equals ml.Value.Client
						select new FoNetPosition
						{
							// NetValue is compared with 0.0 exactly, so a tiny residual non-zero
							// value keeps the row.
							Client = ml.Value.Client,
							Branch = c.Value.BranchCode,
							Region = c.Value.Region,
							Name = c.Value.ClientName,
							Segment = ml.Value.Segment,
							InstrumentType = ml.Value.InstrumentType,
							Symbol = ml.Value.Symbol,
							ExpiryDate = ml.Value.ExpiryDate,
							OptionType = ml.Value.OptionType,
							StrikePrice = ml.Value.StrikePrice,
							BfQty = ml.Value.BfQty,
							BfRate = ml.Value.BfRate,
							BuyQty = ml.Value.BuyQty,
							BuyUnit = ml.Value.BuyUnit,
							BuyValue = ml.Value.BuyValue,
							SellQty = ml.Value.SellQty,
							SellUnit = ml.Value.SellUnit,
							SellValue = ml.Value.SellValue,
							NetQty = ml.Value.NetQty,
							NetUnit = ml.Value.NetUnit,
							NetValue = ml.Value.NetValue,
							MTM = ml.Value.MTM,
							DayMTM = ml.Value.DayMTM,
							DayBuyQty = ml.Value.DayBuyQty,
							DayBuyValue = ml.Value.DayBuyValue,
							DaySellQty = ml.Value.DaySellQty,
							DaySellValue = ml.Value.DaySellValue,
							DayNetQty = ml.Value.DayNetQty,
							DayNetValue = ml.Value.DayNetValue,
							DayBuyUnit = ml.Value.DayBuyUnit,
							DaySellUnit = ml.Value.DaySellUnit,
							DayNetUnit = ml.Value.DayNetUnit,
							FlagChange = ml.Value.Flags,
							NetChange = ml.Value.NetChange,
							PreLtp = ml.Value.PreLtp,
							Ltp = ml.Value.Ltp,
							STT = ml.Value.STT,
							Charges = ml.Value.ChagesApplicable,
							cDelta = ml.Value.compute_greeks(),
							DeltaQty = ml.Value.Delta,
							SpotLtp = ml.Value.SpotLtp,
							MktLot = ml.Value.LotSize,
							SetType = ml.Value.Settype,
							AsmDn = ml.Value.Asmdn,
							AsmUp = ml.Value.AsmUp,
							TokenSymbol = ((!(ml.Value.InstrumentType.Substring(0, 3) == "FUT")) ? (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.StrikePrice.ToString() + ml.Value.OptionType.ToUpper()) : (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.InstrumentType.Substring(0, 3).ToUpper())),
							DeliveryMargin = ml.Value.DeliveryMargin
						}).ToList();
						break;
					// Compares RMCode, returning the positions of clients assigned to that code.
					case "RM":
						result = (from c in RMS.Global.Variables.cClientMaster.Where((KeyValuePair<string, RMS.Masters.ClientDetail> ml) => ml.Value.RMCode.ToUpper() == UserName.ToUpper())
						join ml in RMS.Global.Variables.cFONETPosition.Where((KeyValuePair<string, RMS.Reports.FONETPosition> ml) => ml.Value.NetValue != 0.0) on c.Value.ClientCode equals ml.Value.Client
						select new FoNetPosition
						{
							// Same projection and TokenSymbol rule as the other filtered cases.
							Client = ml.Value.Client,
							Branch = c.Value.BranchCode,
							Region = c.Value.Region,
							Name = c.Value.ClientName,
							Segment = ml.Value.Segment,
							InstrumentType = ml.Value.InstrumentType,
							Symbol = ml.Value.Symbol,
							ExpiryDate = ml.Value.ExpiryDate,
							OptionType = ml.Value.OptionType,
							StrikePrice = ml.Value.StrikePrice,
							BfQty = ml.Value.BfQty,
							BfRate = ml.Value.BfRate,
							BuyQty = ml.Value.BuyQty,
							BuyUnit = ml.Value.BuyUnit,
							BuyValue = ml.Value.BuyValue,
							SellQty = ml.Value.SellQty,
							SellUnit = ml.Value.SellUnit,
							SellValue = ml.Value.SellValue,
							NetQty = ml.Value.NetQty,
							NetUnit = ml.Value.NetUnit,
							NetValue = ml.Value.NetValue,
							MTM = ml.Value.MTM,
							DayMTM = ml.Value.DayMTM,
							DayBuyQty = ml.Value.DayBuyQty,
							DayBuyValue = ml.Value.DayBuyValue,
							DaySellQty = ml.Value.DaySellQty,
							DaySellValue = ml.Value.DaySellValue,
							DayNetQty = ml.Value.DayNetQty,
							DayNetValue = ml.Value.DayNetValue,
							DayBuyUnit = ml.Value.DayBuyUnit,
							DaySellUnit = ml.Value.DaySellUnit,
							DayNetUnit = ml.Value.DayNetUnit,
							FlagChange = ml.Value.Flags,
							NetChange = ml.Value.NetChange,
							PreLtp = ml.Value.PreLtp,
							Ltp = ml.Value.Ltp,
							STT = ml.Value.STT,
							Charges = ml.Value.ChagesApplicable,
							cDelta = ml.Value.compute_greeks(),
							DeltaQty = ml.Value.Delta,
							SpotLtp = ml.Value.SpotLtp,
							MktLot = ml.Value.LotSize,
							SetType = ml.Value.Settype,
							AsmDn = ml.Value.Asmdn,
							AsmUp = ml.Value.AsmUp,
							TokenSymbol = ((!(ml.Value.InstrumentType.Substring(0, 3) == "FUT")) ? (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.StrikePrice.ToString() + ml.Value.OptionType.ToUpper()) : (ml.Value.Symbol + ml.Value.ExpiryDate.ToString("yyMMM").ToUpper() + ml.Value.InstrumentType.Substring(0, 3).ToUpper())),
							DeliveryMargin = ml.Value.DeliveryMargin
						}).ToList();
						break;
					}
				}
			}
			catch (Exception ex)
			{
				// Logs the exception against this service instance and swallows it. result stays
				// null because no ToList completed.
				RMS.Logs.LogWriter.WriteLog(this, ex);
			}
			// Callers must handle null as well as an empty list.
			return result;
		}
	}
}
