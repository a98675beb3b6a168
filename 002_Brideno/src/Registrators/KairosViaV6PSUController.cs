/*
 * Drives a power supply through a V6 registrator. Setpoints go out as text commands over the V6
 * link, and readings come back through the V6 message event that the constructor subscribes to.
 * Each "data_a" message is checked for the aktor/gekat field group, whose prefix is chosen by
 * Freq, and for the kairos group. A group that parses completely updates voltage, current and the
 * connected flag, and sets the mode flag that picks BlockName. Switching polarity is offered only
 * at Freq 0, and it goes through a Vulcan registrator after the output is zeroed.
 */
using System;
using System.Threading.Tasks;

namespace Brideno.Registrators
{
	public class KairosViaV6PSUController : PSUController {

		/// <summary>
		/// Set by whichever field group parsed last; when it flips, a BlockName change is raised.
		/// </summary>
		private bool AktorGekatMode = false; // Актор/Гекат или Кайрос?

		public override decimal MaxI => 1000;
		public override decimal MaxU => 300;

		public KairosViaV6PSUController(V6Registrator v6, int freq) {
			Reg = v6;
			V6 = v6;
			Freq = freq;
			V6.V6MessageReceived += V6_V6MessageReceived;
		}

		public override bool CanSwitchPowerMode => Freq == 0 && V6?.CanSwitchSupplyRele() == true;

		public override string PowerModeName => Freq == 0 ? V6?.GetSupplyModeName() : "";

		public override string PowerModeSwitchCommandName => Freq == 0 ? V6?.GetSupplyReleSwitchCommandName() : "";

		public override async Task SwitchPower() {
			// The switch also needs Reg to be a VulcanRegistrator; otherwise the call does
			// nothing.
			if (Freq == 0 && CanSwitchPowerMode && Reg is VulcanRegistrator v) {
				// Обязательно выключаем, тк переключение производится при нулевом напряжении
				// Большинство (все?) актуальных прошивок для Вулкана 3 обнуляют напряжение при смене полярности, но для надежности сделаем это здесь.
				await SetUI(0, 0);
				await v.SwitchPowerSupplyMode();
				RaisePowerModeChanged();
			}
		}


		public override string BlockName => AktorGekatMode
			? (Freq == 0 ? Loc("Gekat", "Гекат") : Loc("Aktor", "Актор"))
				: Loc("Kairos", "Кайрос");

		public override string Description => Loc("Exchange over Vulcan-6", "Управление через Вулкан-6");	
		public override bool TryConnectOnTimer => false;

		public V6Registrator V6 { get; }

		/// <summary>
		/// The frequency the Kairos reports (kairos_f).
		/// </summary>
		public int ReceivedFreq { get; private set; }

		public override async Task SetUI(decimal u, decimal i) {
			// Example: u=120, i=5, Freq=0 is sent with u=120, i=5 and f=0, then saved as DC state.
			// The int casts drop any fraction in the saved values.
			V6.SendCommandToV6($"set_uif; u={u}; i={i};f={Freq};");
			if(Freq > 50) {
				SaveAktorState((int)u, (int)i);
			}
			if(Freq == 0) {
				SaveDCState((int)u, (int)i);
			}
			await Task.FromResult(0);
		}

		/// <summary>
		/// At Freq 0 the fields read are gekat_u, gekat_i and so on; any other Freq reads aktor_u
		/// and so on.
		/// </summary>
		private string V6CmdName => Freq == 0 ? "gekat" : "aktor";

		private void V6_V6MessageReceived(object sender, V6MessageEventArgs e) {
			V6TcpMessage msg = e.Message;
			if(msg.CmdName == "data_a") {
				// Актор или Гекат
				int u = 0, i = 0, stabilize = 0, ctl = 0;
				if(msg.TryGetIntParam(V6CmdName + "_u", ref u)
					&& msg.TryGetIntParam(V6CmdName + "_i", ref i)
					&& msg.TryGetIntParam(V6CmdName + "_stab", ref stabilize)
					&& msg.TryGetIntParam(V6CmdName + "_ctl", ref ctl)) {
					bool needUpdateBlockNameTab = !AktorGekatMode;
					AktorGekatMode = true;
					CurrentU = u;
					CurrentI = i;
					Stabilazing = stabilize > 0;
					Connected = true;
					if(needUpdateBlockNameTab) OnPropertyChanged(nameof(BlockName));
					DataUpdated?.Invoke();
				}

				// Кайрос
				int freq = 0;
				// This group is checked separately from the one above, so a message carrying both
				// groups is applied twice and ends in Kairos mode.
				if(msg.TryGetIntParam("kairos_u", ref u)
					&& msg.TryGetIntParam("kairos_i", ref i)
					&& msg.TryGetIntParam("kairos_f", ref freq)) {
					bool needUpdateBlockNameTab = AktorGekatMode;
					AktorGekatMode = false;
					Connected = true;
					CurrentU = u;
					CurrentI = i;
					// Only the reported frequency is stored here; Freq keeps its constructor
					// value.
					ReceivedFreq = freq;
					if(needUpdateBlockNameTab) OnPropertyChanged(nameof(BlockName));
					DataUpdated?.Invoke();
				}

			}
		}
	}
}
