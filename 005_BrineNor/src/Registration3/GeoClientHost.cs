/*
 * Static host for the cloud client's chat and connection-status windows. Start creates the chat
 * window, enables keyboard input for it inside a Windows Forms host, and hooks incoming chat
 * messages. It also starts a two-second WinForms timer that pushes the client's connection state
 * into the status window. An incoming message is handled on the chat window's dispatcher. If the
 * window is not open yet, the sender's history is fetched and the window shown; then a sound plays
 * and the message is added. Stop halts only the timer.
 */
using Brideno.GeoCloudClient;
using RalnoRia;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.IO;
using System.Media;
using System.Windows.Forms;

namespace Registration3
{
    public static class GeoClientHost
    {
        /// <summary>
        /// The field initializer creates a window that Start then replaces.
        /// </summary>
        private static ChatWindow ChatWindow = new RalnoRia.ChatWindow();

        private static BrineNor.CloudConnectionStatusWindow CloudConnectionStatusWindow = new BrineNor.CloudConnectionStatusWindow(CloudClient.Log);

        private static Timer Timer = new Timer();


        public static void Start()
        {
            ChatWindow = new RalnoRia.ChatWindow();
            System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop(ChatWindow);

            CloudClient.ChatMessageReceived += async (s, e) => { await OnChatMessage(s, e); };

            Timer.Tick += Timer_Tick;
            Timer.Interval = 2000;
            Timer.Start();
        }

        /// <summary>
        /// Вызывается по таймеру
        /// </summary>
        private static void Timer_Tick(object sender, EventArgs e)
        {
            // Stopping around the work prevents re-entrant ticks. The empty catch keeps polling
            // alive after any failure.
            Timer.Stop();
            try
            {
                CloudConnectionStatusWindow.UpdateEvents();

                CloudConnectionStatusWindow.SetStatus(CloudClient.Instance.Connected, CloudClient.Instance.HubConnected);
            }
            catch { }
            Timer.Start();
        }

        public static void ShowChatWindow()
        {
            // Removing before adding keeps exactly one send handler however often the window is
            // shown.
            ChatWindow.MessageSent -= ChatWindow_MessageSent;
            ChatWindow.MessageSent += ChatWindow_MessageSent;
            ChatWindow.Show();
        }

        public static void ShowConnectionStatusWindow()
        {
            CloudConnectionStatusWindow.Show();
        }

        /// <summary>
        /// Событие приема сообщения
        /// </summary>
        private static async Task OnChatMessage(object sender, ChatMessageEventArgs e)
        {            
            // Invoke returns the Task of the async lambda, and awaiting it makes OnChatMessage
            // finish only after the message is added.
            await ChatWindow.Dispatcher.Invoke(async () =>
            {
                List<ChatMessage> unread = null;

                if (!ChatWindow.IsLoaded)
                {
                    // History is fetched only when the window is not loaded; otherwise unread
                    // stays null when passed to AddMessage.
                    unread = await CloudClient.Instance.GetMessagesHistory(e.Message.SenderLogin);
                    ChatWindow.MessageSent -= ChatWindow_MessageSent;
                    ChatWindow.MessageSent += ChatWindow_MessageSent;
                    ChatWindow.Show();
                }
                PlayChatSound();

                ChatWindow.AddMessage(e.Message, unread);
            });
        }

        private static void PlayChatSound()
        {
            SoundPlayer player = null;

            string sndPath = Brideno.RegPaths.SoundsPath + "ChatMessage.wav";
            // Without ChatMessage.wav in the sounds folder, a SoundPlayer with no source is played
            // instead.
            if (File.Exists(sndPath))
                player = new SoundPlayer(sndPath);
            else
                player = new SoundPlayer();

            player.Play();
        }

        private static async void ChatWindow_MessageSent(object sender, ChatMessageEventArgs e)
        {
            // Messages typed in the chat window are forwarded to the cloud client.
            await CloudClient.Instance.SendChatMesssage(e.Message);
        }

        /// <summary>
        /// Остановка
        /// </summary>
        public static void Stop()
        {
            // The windows and event subscriptions stay as they are; only the status polling stops.
            if (Timer != null)
                Timer.Stop();
        }
    }
}
