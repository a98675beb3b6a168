/*
 * Hosts one tab per chat partner, keyed by the partner's login in each tab's Tag. AddMessage shows
 * the window, finds or creates the sender's tab, loads any given history and appends the message,
 * while sends from every tab are re-raised through this window's MessageSent. Closing only hides
 * the window, so tabs persist.
 */
using Brideno.GeoCloudClient;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace RalnoRia
{
    public partial class ChatWindow : Window
    {
        public ChatWindow()
        {
            InitializeComponent();
        }

        public void AddMessage(ChatMessage message, List<ChatMessage> history = null)
        {
            Show();
            // Setting and then clearing Topmost brings the window to the front without leaving it
            // pinned above others.
            Topmost = true; 
            Topmost = false;
            TabItem tab = MainTabControl.Items.Cast<TabItem>().ToArray().FirstOrDefault(t => t.Tag?.ToString() == message.SenderLogin);
            if (tab == null)
            {
                tab = new TabItem { Tag = message.SenderLogin, Header = message.SenderName };
                // An incoming message is addressed to the local user, so its receiver fields
                // become this tab's own identity.
                ChatTabControl control = new ChatTabControl { SenderLogin = message.SenderLogin, SenderName = message.SenderName, MyLogin = message.ReceiverLogin, MyName = message.ReceiverName };
                tab.Content = control;
                control.MessageSent += Tab_MessageSent;
                MainTabControl.Items.Add(tab);
            }

            var ctrl = tab.Content as ChatTabControl;
            if (history != null)
                ctrl?.SetHistory(history.Where(m=>m.Id!=message.Id).OrderBy(m => m.Time).ToList());
            ctrl?.AddMessage(message);
            MainTabControl.SelectedItem = tab;


        }

        public event EventHandler<ChatMessageEventArgs> MessageSent;

        private void Tab_MessageSent(object sender, ChatMessageEventArgs e)
        {
            MessageSent?.Invoke(sender, e);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
            this.Hide();
        }
    }
}
