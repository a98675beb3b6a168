/*
 * Replaces the values of delay-processed channels in each registered sample with an average taken
 * while the depth stood still. Process is called once per sample, and 20 consecutive samples at
 * unchanged depth start a stabilization timer of StabTime seconds. When that timer fires,
 * OnTimerElapsed switches to the collecting phase, in which Process stores each delay channel's
 * value. The next depth change ends the phase and turns the stored lists into averages. Until the
 * next completed stop, every delay channel is written with that average, or 0.0 before any exists,
 * and progress texts go out through ShowSplashWindowMessage when ShowSplash is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Brideno;

namespace Brideno.Registration;

public class DelayProcessor
{
      private Timer timer;

      private DateTime startTime;

      private bool showSplash;

      private Dictionary<string, double> averages;

      private Dictionary<string, List<double>> collectedValues;

      /// <summary>
      /// Depth of the previous sample. It starts at 0, so a first sample at any other depth counts
      /// as movement.
      /// </summary>
      private long lastDepth;

      /// <summary>
      /// Counts consecutive samples whose depth equals the previous one; it is reset on every
      /// movement and each time it reaches stopLimit.
      /// </summary>
      private int stopCounter;

      private int stopLimit;

      /// <summary>
      /// isWaiting and isStabilizing together give the phase: both are false while moving, both are
      /// true while the timer runs, and isWaiting alone is set while values are collected.
      /// </summary>
      private bool isWaiting;

      private bool isStabilizing;

      /// <summary>
      /// Whole elapsed seconds at the last progress message; -1 forces a message on the next
      /// collecting sample.
      /// </summary>
      private int lastSeconds;

      public DelayProcessor()
      {
            startTime = DateTime.Now;
            showSplash = true;
            averages = new Dictionary<string, double>();
            collectedValues = new Dictionary<string, List<double>>();
            stopLimit = 20;
            lastSeconds = -1;
      }

      /// <summary>
      /// Disposes any previous timer first, so only one stabilization countdown is pending. Due
      /// time and period are equal, but OnTimerElapsed disposes the timer after its first tick.
      /// </summary>
      private void StartTimer(int interval)
      {
            StopTimer();
            this.timer = new Timer(new TimerCallback(OnTimer));
            timer.Change(interval, interval);
      }

      private void StopTimer()
      {
            if (timer != null)
            {
                  timer.Dispose();
            }
      }

      /// <summary>
      /// Cancels a pending countdown; the flags then stay in the stabilizing phase until the next
      /// depth change clears them.
      /// </summary>
      public void Stop()
      {
            StopTimer();
      }

      private void OnTimer(object state)
      {
            OnTimerElapsed(this, EventArgs.Empty);
      }

      /// <summary>
      /// Runs from a System.Threading.Timer callback on a thread-pool thread, so the message event
      /// can reach handlers off the thread that calls Process. The phase check skips the switch if
      /// a depth change already ended the wait. Resetting startTime here makes the elapsed time
      /// shown while collecting count from the end of stabilization.
      /// </summary>
      private void OnTimerElapsed(object sender, EventArgs e)
      {
            string text;
            if (isWaiting && isStabilizing)
            {
                  startTime = DateTime.Now;
                  lastSeconds = -1;
                  text = Registred_strings.Registred_waiting_prog;
                  isStabilizing = false;
                  if (ShowSplash)
                  {
                        RaiseMessage(text);
                  }
            }
            StopTimer();
      }

      public bool ShowSplash
      {
            get
            {
                  return showSplash;
            }

            set
            {
                  showSplash = value;
            }
      }

      public event EventHandler<TextEventArgs> ShowSplashWindowMessage;

      private void RaiseMessage(string text)
      {
            EventHandler<TextEventArgs> eventHandler = ShowSplashWindowMessage;
            if (eventHandler != null)
            {
                  eventHandler(this, new TextEventArgs
                  {
                        Text = text
                  });
            }
      }

      public void Process(RegistredData data, PriborConfig cfg)
      {
            bool hasDelayChannel = false;
            foreach (ChanelInfo item in cfg.Chanels)
            {
                  if (item.ProcessingType == ProcessingType.Delay)
                  {
                        hasDelayChannel = true;
                        break;
                  }
            }
            // Without any delay channel the sample is left untouched, and no state is updated,
            // including lastDepth.
            if (!hasDelayChannel)
            {
                  return;
            }
            string value;
            // Any nonzero depth difference counts as movement; only a run of exactly equal depths
            // builds up the stop count.
            if (Math.Abs(lastDepth - data.DepthCM) > 0)
            {
                  value = Registred_strings.Registred_waiting_movement;
                  stopCounter = 0;
                  // Only a stop that reached the collecting phase produces new averages. Movement
                  // during stabilization discards the wait and keeps the previous averages.
                  if (isWaiting && !isStabilizing)
                  {
                        if (ShowSplash)
                        {
                              RaiseMessage(value);
                        }
                        averages = new Dictionary<string, double>();
                        foreach (string key in collectedValues.Keys)
                        {
                              List<double> list = collectedValues[key];
                              // Removes entries from the end while more than 10 remain, at most 20
                              // of them. For example, 25 collected values keep the first 10, 35
                              // keep the first 15, and 8 keep all 8. An empty list averages to
                              // 0.0.
                              for (int i = 0; i < 20; i++)
                              {
                                    if (list.Count > 10)
                                    {
                                          list.RemoveAt(list.Count - 1);
                                    }
                              }
                              double average = 0.0;
                              if (list.Count > 0)
                              {
                                    average = list.Average();
                              }
                              averages[key] = average;
                        }
                  }
                  isWaiting = false;
                  isStabilizing = false;
            }
            else
            {
                  stopCounter++;
                  // With stopLimit at 20, the countdown starts on the 20th consecutive sample at
                  // unchanged depth. Later unchanged samples only cycle the counter, because
                  // isWaiting is already set.
                  if (stopCounter >= stopLimit)
                  {
                        stopCounter = 0;
                        if (!isWaiting)
                        {
                              value = Registred_strings.Registred_prog_start;
                              if (ShowSplash)
                              {
                                    RaiseMessage(value);
                              }
                              // Drops values from an earlier stop, so the next averages use only
                              // this stop's samples.
                              collectedValues.Clear();
                              isStabilizing = true;
                              StartTimer(cfg.StabTime * 1000);
                              isWaiting = true;
                        }
                  }
            }
            if (isWaiting && !isStabilizing)
            {
                  TimeSpan timeSpan = DateTime.Now - startTime;
                  // Sends a progress message at most once per whole second of elapsed time, with
                  // the elapsed hours, minutes and seconds appended on a new line.
                  if (lastSeconds != (int)timeSpan.TotalSeconds)
                  {
                        string arg = timeSpan.Hours.ToString() + "ч " + timeSpan.Minutes.ToString("00") + "ч " + timeSpan.Seconds.ToString("00");
                        value = Registred_strings.Registred_waiting_prog;
                        if (ShowSplash)
                        {
                              RaiseMessage(value + "\n" + arg);
                        }
                  }
                  lastSeconds = (int)timeSpan.TotalSeconds;
                  foreach (ChanelInfo chanel in cfg.Chanels)
                  {
                        if (chanel.ProcessingType == ProcessingType.Delay && data.Chanels.ContainsKey(chanel.ChanelName))
                        {
                              // Lists are created lazily, so a channel missing from every
                              // collecting sample gets no list and, at the next movement, no
                              // average.
                              if (!collectedValues.ContainsKey(chanel.ChanelName))
                              {
                                    collectedValues.Add(chanel.ChanelName, new List<double>());
                              }
                              collectedValues[chanel.ChanelName].Add(data.Chanels[chanel.ChanelName]);
                        }
                  }
            }
            // Every delay channel present in the sample is overwritten, also during stops. The
            // output therefore shows the last completed stop's average, or 0.0 if no stop has
            // completed yet.
            foreach (ChanelInfo chanel2 in cfg.Chanels)
            {
                  if (chanel2.ProcessingType == ProcessingType.Delay && data.Chanels.ContainsKey(chanel2.ChanelName))
                  {
                        if (averages.ContainsKey(chanel2.ChanelName))
                        {
                              data.Chanels[chanel2.ChanelName] = averages[chanel2.ChanelName];
                        }
                        else
                        {
                              data.Chanels[chanel2.ChanelName] = 0.0;
                        }
                  }
            }
            lastDepth = data.DepthCM;
      }
}
