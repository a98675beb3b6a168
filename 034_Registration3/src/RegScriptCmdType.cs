/*
 * Lists the kinds of command a registration script step can carry, as one enum whose members are
 * numbered in declaration order.
 */
using System.Collections.Concurrent;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Web;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Brideno;
using BrineNor;


namespace Registration3
{
	public enum RegScriptCmdType
	{
		/// <summary>
		/// unknown comes first, so it has value 0 and is what a default or zero-initialized
		/// RegScriptCmdType holds.
		/// </summary>
		unknown,
		clear_old_data,
		open_plt,
		connect,
		tool_cmd,
		reg_cmd,
		sleep,
		kb_monitor,
		ch_monitor,
		run_scp,
		set_asm,
		hrz_power_on,
		hrz_power_off,
		hrz_check_connected,
		hrz_set_task,
		hrz_read_file,
		hrz_check_file,
		hrz_update_firmware,
		hrz_update_firmware_nand,
		hrz_update_firmware_usb,
		hrz_run_tests,
		hrz_write_clb,
		hrz_sync_time,
		/// <summary>
		/// No member sets an explicit value, so inserting or reordering members shifts the numbers
		/// of every later member.
		/// </summary>
		close
	}
}
