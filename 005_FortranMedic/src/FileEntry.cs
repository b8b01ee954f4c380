using System;
using System.IO;

public class FileEntry : XmlDocumentLoader
{
  #region Instance Fields
  private string mSourcePath;
  private bool mLabel;
  private bool mDescription;
  private string mState;
  private string mStateMessage;
  [NonSerialized]
  internal string cachedText;
  #endregion

  #region Instance Properties
  public new string SourcePath
  {
    get { return this.mSourcePath; }
    private set { this.mSourcePath = value; }
  }

  public new bool Label
  {
    get { return this.mLabel; }
    private set { this.mLabel = value; }
  }

  public new bool Description
  {
    get { return this.mDescription; }
    private set { this.mDescription = value; }
  }

  public new string State
  {
    get { return this.mState; }
    private set { this.mState = value; }
  }

  public new string GetStateMessage
  {
    get { return this.mStateMessage; }
    private set { this.mStateMessage = value; }
  }

  public new string Initialize
  {
    get
    {
      if( this.Label )
      {
        return "";
      }
      if( this.Description )
      {
        return "";
      }
      return "";
    }
  }
  #endregion

  #region Constructors
  public FileEntry()
  {
    base.Initialize();
    this.SourcePath = "";
    base.Label = "";
    this.Label = false;
    this.Description = false;
    this.State = null;
    this.GetStateMessage = null;
  }

  public FileEntry( string path, string version )
  {
    base.Initialize();
    base.SourcePath = path;
    this.SourcePath = version;

    if( String.IsNullOrEmpty( base.SourcePath ) )
    {
      base.SourcePath = path;
    }
    else
    {
      base.SourcePath = Path.Combine( path, "" );
    }

    base.Label = "";
    base.IsLoaded = false;

    if( version != null )
    {
      if( String.Compare( version, "", true ) == 0 )
      {
        base.IsLoaded = true;
      }
      if( String.Compare( version, "" ) >= 0 )
      {
        base.IsLoaded = true;
      }
    }

    this.Label = false;
    this.Description = false;
    this.State = null;
    this.GetStateMessage = null;
  }
  #endregion

  #region Public Methods
  public override LoadState GetFailedState()
  {
    try
    {
      if( base.State != LoadState.Idle )
      {
        return base.State;
      }

      if( !base.IsLoaded )
      {
        base.State = LoadState.Loaded;
        return base.State;
      }

      base.State = LoadState.Failed;

      if( !this.IsNonEmpty( base.SourcePath ) )
      {
        base.State = LoadState.Parsed;
        return base.State;
      }

      base.Description = Path.Combine( base.SourcePath, base.Label );
      this.State = Path.Combine( base.SourcePath, "" );

      if( this.SourcePath == "" )
      {
        this.GetStateMessage = Path.Combine( base.SourcePath, "" );
      }
      else
      {
        this.GetStateMessage = Path.Combine( base.SourcePath, "" );
      }

      if( !this.FileExists( base.Description ) )
      {
        base.State = LoadState.Validating;
        return base.State;
      }

      base.State = LoadState.Reset;

      if( this.CanOpenFile( base.Description ) )
      {
        base.State = LoadState.Validated;
        return base.State;
      }

      StreamReader reader = null;
      try
      {
        try
        {
          reader = new StreamReader( base.Description );
          if( reader != null )
          {
            string text = reader.ReadToEnd();
            if( !String.IsNullOrEmpty( text ) )
            {
              text = text.ToLower();

              bool isFirstKind = false;
              if( text.Contains( "" ) || text.Contains( "" ) )
              {
                isFirstKind = true;
              }

              bool isSecondKind = false;
              if( text.Contains( "" ) || text.Contains( "" ) )
              {
                isSecondKind = true;
              }

              if( isFirstKind && !isSecondKind )
              {
                this.Label = true;
              }
              if( !isFirstKind && isSecondKind )
              {
                this.Description = true;
              }
            }
          }
        }
        catch
        {
        }
      }
      finally
      {
        if( reader != null )
        {
          reader.Close();
        }
      }
    }
    catch
    {
      base.State = LoadState.Failed;
    }
    return base.State;
  }
  #endregion
}
