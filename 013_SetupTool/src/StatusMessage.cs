/*
 * Represents a status message with a kind, label, optional payload, creation time and an id drawn
 * from a counter shared by all instances. Every constructor sets Group to OrdinalStage.First and
 * State to Toggle.Off; the constructors differ only in whether a payload is stored and how
 * IsActive is set.
 */
using System;

/// <summary>
/// Message de logiciel
/// </summary>
public class StatusMessage
{
    #region Champs privées

    /// <summary>
    /// Each constructor reads this counter and then increments it, so the first message gets id 0
    /// and the next gets 1.
    /// </summary>
    static int idCount = 0;

    #endregion

    #region Proprietés

    OrdinalStage group;
    public OrdinalStage Group { get { return group; } private set { group = value; } }

    Toggle state;
    public Toggle State { get { return state; } private set { state = value; } }

    MessageKind kind;
    public MessageKind Kind { get { return kind; } private set { kind = value; } }

    string label;
    public string Label { get { return label; } private set { label = value; } }

    bool isActive;
    /// <summary>
    /// This is true only when the second constructor receives a deleteable argument of true.
    /// </summary>
    public bool IsActive { get { return isActive; } private set { isActive = value; } }

    object payload;
    /// <summary>
    /// Accéde au contenu du message
    /// </summary>
    public object Payload { get { return payload; } private set { payload = value; } }

    DateTime createdAt;
    /// <summary>
    /// Accéde au temps de génération du message
    /// </summary>
    public DateTime CreatedAt { get { return createdAt; } private set { createdAt = value; } }

    int id;
    /// <summary>
    /// Accéde à l'id unique du message
    /// </summary>
    public int Id { get { return id; } private set { id = value; } }
    #endregion

    #region Constructeur

    /// <summary>
    /// This is the only constructor that stores a payload, and it sets IsActive to false.
    /// </summary>
    public StatusMessage(object content, MessageKind kind, string label)
    {
        this.Group = OrdinalStage.First;
        this.State = Toggle.Off;
        this.Kind = kind;
        this.Label = label;
        this.IsActive = false;
        this.Payload = content;
        // DateTime.Now records local time, not UTC.
        this.CreatedAt = DateTime.Now;
        // The message takes the current count before the counter advances, so a count of 5 gives
        // id 5 and leaves the counter at 6.
        this.Id = idCount++;
    }

    /// <summary>
    /// The deleteable argument is stored in IsActive, and the payload stays null.
    /// </summary>
    public StatusMessage(MessageKind kind, string label, bool deleteable)
    {
        this.Group = OrdinalStage.First;
        this.State = Toggle.Off;
        this.Kind = kind;
        this.Label = label;
        this.IsActive = deleteable;
        this.Payload = null;
        this.CreatedAt = DateTime.Now;
        this.Id = idCount++;
    }

    public StatusMessage(MessageKind kind, string label)
    {
        this.Group = OrdinalStage.First;
        this.State = Toggle.Off;
        this.Kind = kind;
        this.Label = label;
        this.IsActive = false;
        this.Payload = null;
        this.CreatedAt = DateTime.Now;
        this.Id = idCount++;
    }

    #endregion
}
