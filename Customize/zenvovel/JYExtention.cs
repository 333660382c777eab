/*
 * Extension methods that turn weighing records, vehicle info and yield info into dictionaries
 * keyed by lowercase field names, or turn a weight_informationEntity into a VehicleBang. Each
 * returns null for null input or a non-matching status. On an exception each logs the message
 * through LogHelper.Error and returns what it had built so far, which for the dictionary methods
 * can be a partly filled dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Weighing;
using Weighing.Entity;

namespace Customize.zenvovel
{
	public static class JYExtention
	{
		/// <summary>
		/// Returns null unless data_status is exactly lowercase "complete". ToVehicleBang accepts any
		/// case, so the two can disagree.
		/// </summary>
		public static Dictionary<string, object> ToFirstWeighFieldDic(this weight_informationEntity wi)
		{
			// Stays null unless the status matches, so callers must handle a null result.
			Dictionary<string, object> dictionary = null;
			try
			{
				if (wi?.data_status == "complete")
				{
					dictionary = new Dictionary<string, object>();
					// Capacity and coefficient use ?.ToString, so a null value stays null and is
					// removed by the filter below. Yieldid and weigh_time are stored as they are.
					dictionary["capacity"] = wi.capacity?.ToString();
					dictionary["coefficient"] = wi.coefficient?.ToString();
					dictionary["yieldid"] = wi.order_serial;
					dictionary["weigh_time"] = wi.gross_weight_time;
					// Rebuilds the dictionary with only the non-null entries. For example, a null
					// order_serial leaves no "yieldid" key at all rather than a key with a null
					// value.
					dictionary = (from _ in dictionary
					where _.Value != null
					select _).ToDictionary((KeyValuePair<string, object> _) => _.Key, (KeyValuePair<string, object> _) => _.Value);
				}
			}
			catch (Exception ex)
			{
				LogHelper.Error("ToFirstWeighFieldDic " + ex.Message);
			}
			return dictionary;
		}

		/// <summary>
		/// Uses the same keys as ToFirstWeighFieldDic plus vehicleid, filled from the old_* fields
		/// and rz of a VehicleInfo, with the same null filtering.
		/// </summary>
		public static Dictionary<string, object> ToFieldDic(this VehicleInfo vehicle)
		{
			Dictionary<string, object> dictionary = null;
			try
			{
				if (vehicle != null)
				{
					dictionary = new Dictionary<string, object>();
					dictionary["vehicleid"] = vehicle.vehicleid;
					dictionary["capacity"] = vehicle.old_yield_num;
					dictionary["coefficient"] = vehicle.rz;
					dictionary["yieldid"] = vehicle.old_yieldid;
					dictionary["weigh_time"] = vehicle.old_yield_time;
					dictionary = (from _ in dictionary
					where _.Value != null
					select _).ToDictionary((KeyValuePair<string, object> _) => _.Key, (KeyValuePair<string, object> _) => _.Value);
				}
			}
			catch (Exception ex)
			{
				// The log text names ToFirstWeighFieldDic, so errors from this method and that one
				// look the same in the log.
				LogHelper.Error("ToFirstWeighFieldDic " + ex.Message);
			}
			return dictionary;
		}

		public static Dictionary<string, object> ToFieldDic(this YieldInfo y)
		{
			Dictionary<string, object> dictionary = null;
			try
			{
				// Unlike the two methods above, this one applies no null filter, so every one of
				// the ten keys is present even when its value is null.
				if (y != null)
				{
					dictionary = new Dictionary<string, object>();
					dictionary["num_bulk"] = y.num_bulk;
					dictionary["yieldid"] = y.yieldid;
					dictionary["arrangeid"] = y.arrangeid;
					dictionary["part"] = y.part;
					dictionary["num_f_sd"] = y.num_f_sd;
					dictionary["weight"] = y.weight;
					dictionary["engineering"] = y.engineering;
					dictionary["pouring_place"] = y.pouring_place;
					dictionary["strength"] = y.strength;
					dictionary["tld"] = y.tld;
				}
			}
			catch (Exception ex)
			{
				LogHelper.Error("ToFieldDic " + ex.Message);
			}
			return dictionary;
		}

		/// <summary>
		/// Returns null when data_status is not "complete" in any case, or when a conversion throws. The
		/// error is logged only. Most memo fields carry fixed meanings here, for example memo4 is
		/// the old yield id.
		/// </summary>
		public static VehicleBang ToVehicleBang(this weight_informationEntity wi)
		{
			VehicleBang vehicleBang = null;
			try
			{
				// ToLower makes the match case-insensitive, and a null status gives null, which
				// fails the comparison.
				if (wi?.data_status?.ToLower() == "complete")
				{
					// The variable is assigned only after the whole initializer finishes, so if
					// any conversion throws, vehicleBang stays null.
					vehicleBang = new VehicleBang
					{
						recordid = wi.serial_number,
						plate = wi.car_number,
						vehicleid = wi.vin_number,
						part = wi.memo7,
						tare_kg_sd = wi.deduction_weight?.ToString(),
						tare_kg = wi.tare_weight.ToString(),
						tare_time = wi.tare_weight_time,
						gw_kg = wi.gross_weight.ToString(),
						gw_time = wi.gross_weight_time,
						num_net = wi.actual_weight.ToString(),
						num_bulk = wi.coefficient.ToString(),
						num_f_sd = wi.memo8,
						weight = wi.memo9,
						num_f = wi.capacity.ToString(),
						deviation_tare = wi.memo15,
						deviation_weight = wi.memo16,
						deviation_num_f = wi.memo17,
						wcl_tare = wi.memo18,
						wcl_weight = wi.memo19,
						wcl_f = wi.memo20,
						bz = wi.remarks,
						inputman = wi.gross_weighman,
						yieldid = wi.order_serial,
						arrangeid = wi.memo6,
						old_yieldid = wi.memo4,
						old_yield_num = wi.memo2,
						old_yield_time = wi.memo5,
						rz = wi.memo3
					};
				}
			}
			catch (Exception ex)
			{
				// Only logged, so the caller cannot tell a failed conversion from an incomplete
				// record, because both return null.
				LogHelper.Error("ToVehicleBang " + ex.Message);
			}
			return vehicleBang;
		}
	}
}
