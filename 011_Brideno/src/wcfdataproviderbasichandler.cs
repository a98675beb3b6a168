/*
 * Gives an empty default for every callback in the provider event contract, so a subclass
 * overrides only the notifications it needs. SetProvider stores the provider in a field that
 * subclasses reach through the protected DataProvider property when reacting to events.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.ServiceModel;

namespace Brideno;

/// <summary>
/// Reentrant mode lets a callback call back into the service while it is running without
/// deadlocking the channel.
/// </summary>
[CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Reentrant)]
public class WcfDataProviderBasicHandler : IWcfDataProviderEvents
{
    /// <summary>
    /// Stays null until SetProvider runs, so overrides must not use DataProvider before then.
    /// </summary>
    private IWcfDataProvider dataProvider;

    protected IWcfDataProvider DataProvider
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get { return dataProvider; }
        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            dataProvider = value;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetProvider(IWcfDataProvider provider)
    {
        DataProvider = provider;
    }

    /// <summary>
    /// Each event method is virtual and does nothing, so unhandled notifications are ignored.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void ChannelsCalculated(Dictionary<string, double> ch)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void CurvesCalculated(Dictionary<string, double> ch)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void PlanshetChanged()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void ProcRawDataReceived(int depthCm, DateTime time, ushort[] data)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void RawDataReceived(int depthCm, DateTime time, ushort[] data)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void RecordingChanged(bool recording)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void RegistratorConnectedChanged(bool connected)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void RegistringChanged(bool registring)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public WcfDataProviderBasicHandler()
    {
    }
}
