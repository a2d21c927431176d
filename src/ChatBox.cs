using Assets.Scripts.Network;
using Assets.Scripts.Network.Messages;
using Assets.Scripts.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChatBox : MonoBehaviour
{
    public bool Active;
    #region ChatStuff
    private float sinceLastCheck;
    /// <summary>
    /// How often our chat is checked to see if a message should be deleted
    /// </summary>
    private const float CHECK_RATE = 1.0f;

    List<Message> messageList = new List<Message>();
    public GameObject ChatPanel;
    public GameObject ChatContent;
    public GameObject TextObject;
    public InputField InputField;
    public Image chatImage;

    /// <summary>
    /// Number of seconds until a message can be deleted. Set to -1 to allow for infinite messages
    /// </summary>
    public int MessageLifeSeconds = 30;

    /// <summary>
    /// Maximum number of messages displayed at one time.
    /// </summary>
    private const int MAX_MESSAGES = 10;
    #endregion
    private void Start()
    {
        chatImage = ChatPanel.GetComponent<Image>();
    }

    /// <summary>
    /// Closing the box is also what sends the typed line, so the send logic runs only on the
    /// transition to inactive.
    /// </summary>
    public void ToggleActive()
    {
        Active = !Active;

        if (!Active)
        {
            InputField.gameObject.SetActive(false);
            // Alpha 0 hides the panel background while old messages stay visible.
            chatImage.color = new Color(1f, 1f, 1f, 0f);
        }
        else
        {
            InputField.gameObject.SetActive(true);
            InputField.text = "";
            InputField.Select();
            InputField.ActivateInputField();

            chatImage.color = new Color(1f, 1f, 1f, 0.3f);
        }

        if (!Active)
        {
            if (string.IsNullOrWhiteSpace(InputField.text))
                return;

            // Clients send to the server; standalone games run slash commands locally. Either way
            // the line is echoed in the local chat.
            if (Game.Instance.IsClient)
            {
                Game.Instance.MultiplayerClient.SendMessage(new ChatMessage()
                {
                    SendingPlayer = Game.Instance.Player.UUID,
                    Message = InputField.text
                });
            }
            else if (Game.Instance.IsStandalone && InputField.text.StartsWith("/"))
            {
                ClientChatProcessor.ProcessCommand(InputField.text);
            }
            SendMessageToChat(Game.Instance.Player.UserName, InputField.text);


            InputField.text = "";
        }
    }
    //Removes messages that are older than MessageLifeSeconds
    public void Update()
    {
        sinceLastCheck += Time.deltaTime;

        if (sinceLastCheck > CHECK_RATE)
        {
            sinceLastCheck = 0;

            //Check list and remove any that's beyond our time
            for (int i = messageList.Count - 1; i >= 0; i--)
            {
                // Iterates backwards so RemoveAt does not skip entries; a negative lifetime
                // disables expiry.
                if (MessageLifeSeconds >= 0 && (DateTime.Now - messageList[i].DateTimeSent).TotalSeconds > MessageLifeSeconds)
                {
                    Destroy(messageList[i].TextObject.gameObject);
                    messageList.RemoveAt(i);
                }

            }
        }
    }

    /// <summary>
    /// Shows a message in this chat box. 
    /// </summary>
    /// <param name="username"></param>
    /// <param name="text"></param>
    public void SendMessageToChat(string username, string text)
    {
        // Drops the oldest message so at most MAX_MESSAGES are shown.
        if (messageList.Count >= MAX_MESSAGES)
        {
            Destroy(messageList[0].TextObject.gameObject);
            messageList.RemoveAt(0);
        }

        var newText = Instantiate(TextObject, ChatContent.transform).GetComponent<Text>();
        newText.text = username + ": " + text;
        messageList.Add(new Message()
        {
            UserName = username,
            Text = text,
            TextObject = newText,
            DateTimeSent = DateTime.Now
        });
    }
}

[System.Serializable]
public class Message
{
    public string Text { get; set; }
    public string UserName { get; set; }
    public Text TextObject { get; set; }

    public DateTime DateTimeSent { get; set; }
}
