/*
 * Displays one conversation: wrapped messages in an observable list bound to the items control,
 * each flagged as the local user's or not. The owner sets the peer and local identities, may load
 * history, then feeds in incoming messages; the send button shows an outgoing message locally and
 * raises MessageSent for the owner to deliver.
 */
using Brideno.GeoCloudClient;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace RalnoRia
{
    public partial class ChatTabControl : UserControl
    {
        ObservableCollection<ChatMessageWraper> Messages = new ObservableCollection<ChatMessageWraper>();
        public ChatTabControl()
        {
            InitializeComponent();
            MessagesItemsControl.ItemsSource = Messages;
        }
        public string SenderLogin { get; set; }
        public string SenderName { get; set; }

        public string MyLogin { get; set; }
        public string MyName { get; set; }

        /// <summary>
        /// Marks a message as mine by matching its sender to MyLogin, so MyLogin must be set before
        /// this call; messages are appended in the order given.
        /// </summary>
        public void SetHistory(List<ChatMessage> messages)
        {
            foreach (ChatMessage message in messages)
                Messages.Add(new ChatMessageWraper { Message = message, My = message.SenderLogin == MyLogin });
            MessagesScrollViewer.ScrollToEnd();
        }

        public void AddMessage(ChatMessage message)
        {
            Messages.Add(new ChatMessageWraper { Message = message, My = false });
            MessagesScrollViewer.ScrollToEnd();
        }

        public event EventHandler<ChatMessageEventArgs> MessageSent;

        /// <summary>
        /// The tab's peer becomes the receiver, and the text box is cleared only after MessageSent
        /// handlers have run.
        /// </summary>
        private void SendButton_Click(object sender, RoutedEventArgs e)
        {
            ChatMessage message = new ChatMessage
            {
                ReceiverLogin = SenderLogin,
                ReceiverName = SenderName,
                SenderLogin = MyLogin,
                SenderName = MyName,
                Message = MessageTextBox.Text
            };
            Messages.Add(new ChatMessageWraper { Message = message, My = true });
            MessagesScrollViewer.ScrollToEnd();
            MessageSent?.Invoke(this, new ChatMessageEventArgs { Message = message });
            MessageTextBox.Text = "";
        }
    }
}
