/*
 * Chooses which control to show in the portal from markers in the activation argument. The checks
 * run in a fixed order: "#b", "#mul", "multisens", "#sf6". The first match builds its control and
 * returns, so "#mul#b" shows DialogAKSHControl. An argument with none of the markers shows
 * nothing.
 */
using Brideno.DataLoad;
using Brideno.Registration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Ports;
using Brideno;
using GarteDex;
using Registrator;
using ecCmdIds = GarteDex.CmdIds;

namespace Brideno.Plugins
{
	public class KaskadComands : BasePlugin
	{
		public override void Activate(string argument, Brideno.Registration.Planshet plt, PriborConfig cfg)
		{
			if (argument.Contains("#b"))
			{
				DialogAKSHControl dialogAKSHControl = new DialogAKSHControl();
				PortalService.SetControl("Комплект 36 бит", dialogAKSHControl);
				return;
			}
			if (argument.Contains("#mul"))
			{
				// Starts with an empty planshet-to-config map and is initialised before being
				// handed to the portal.
				MultiTubeInputControl multiTubeInputControl = new MultiTubeInputControl(Brideno.Registration.Planshet.LornelioMain, new Dictionary<Brideno.Registration.Planshet, PriborConfig>());
				multiTubeInputControl.Init();
				PortalService.SetControl("Трубки мультиплекса", multiTubeInputControl);
				return;
			}
			// This marker is matched without a leading '#', unlike the other markers.
			if (argument.Contains("multisens"))
			{
				PriborConfig main = new PriborConfig()
				{
					Type = PriborConfig.PriborType.Lornelio,
					Modif = 0
				};
				PriborConfig main1 = new PriborConfig()
				{
					Type = PriborConfig.PriborType.Lornelio,
					Modif = 0
				};
				PriborConfig main2 = new PriborConfig()
				{
					Type = PriborConfig.PriborType.Lornelio,
					Modif = 0
				};
				PriborConfig main3 = new PriborConfig()
				{
					Type = PriborConfig.PriborType.Lornelio,
					Modif = 0
				};
				// Four identical Lornelio configs, all with modification 0, go with the four
				// planshets named below.
				MultiSensControl multiSensControl = new MultiSensControl()
				{
					Parameters = new MultiSensPriborParameters(main, main1, main2, main3),
					PlanshetConfigs = new Collection<Registrator.Planshet>()
					{
						Registrator.Planshet.LornelioMain,
						Registrator.Planshet.Lornelio2,
						Registrator.Planshet.LornelioAspir,
						Registrator.Planshet.MultiSensPump
					}
				};
				PortalService.SetControl("MultiSens", multiSensControl);
				return;
			}
			if (argument.Contains("#sf6"))
			{
				PriborConfig main4 = new PriborConfig()
				{
					Type = PriborConfig.PriborType.Lornelio,
					Modif = 0
				};
				PriborConfig main5 = new PriborConfig()
				{
					Type = PriborConfig.PriborType.Totchka,
					Modif = 0
				};
				// Same layout with two devices: a Lornelio config with the LornelioMain planshet
				// and a Totchka config with the Totchka planshet.
				MultiSensControl multiSensControl1 = new MultiSensControl()
				{
					Parameters = new MultiSensPriborParameters(main4, main5),
					PlanshetConfigs = new Collection<Registrator.Planshet>()
					{
						Registrator.Planshet.LornelioMain,
						Registrator.Planshet.Totchka
					}
				};
				PortalService.SetControl("MultiSens с SF6", multiSensControl1);
			}
		}

		public KaskadComands()
		{
		}
	}
}
