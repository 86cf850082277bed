using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the string table for one language from the packed binary resource "Texts".
/// </summary>
public class LocalizationManager
{
  //Constants:
  private const string TEXT_FILE_PATH = "Texts";
  public const int LANGUAGES_COUNT = 2;

  public enum Languages
  {
    English,
    Spanish,
  }

  //Variables:
  private Languages _CurrentLanguage;
  private bool _IsInitialized;

  public event System.Action<Languages> LanguageChanged;

  private Dictionary<string, string> Texts;

  //Methods:
  public LocalizationManager()
  {
  }

  public Languages CurrentLanguage
  {
    get
    {
      return _CurrentLanguage;
    }
  }
  
  public bool IsInitialized
  {
    get
    {
      return _IsInitialized;
    }
  }

  /// <summary>
  /// Returns early when this language is already loaded. Otherwise the table is rebuilt and
  /// LanguageChanged fires, but only on loads after the first one.
  /// </summary>
  public void LoadTexts(Languages Language)
  {
    if (_IsInitialized && Language == _CurrentLanguage)
    {
      return;
    }

    TextAsset TextFile = Resources.Load<TextAsset>(TEXT_FILE_PATH);

    using (MemoryStream TextStream = new MemoryStream(TextFile.bytes))
    {
      using (BinaryReader TextReader = new BinaryReader(TextStream))
      {
        //Reading the file header:

        byte LanguagesCount = TextReader.ReadByte();
        ushort TextsCount = TextReader.ReadUInt16();

        if (Texts == null)
        {
          Texts = new Dictionary<string, string>(TextsCount);
        }
        else
        {
          Texts.Clear();
        }

        // Skips the offsets before this language's slot, 4 bytes each.
        TextStream.Seek((int)Language * sizeof(uint), SeekOrigin.Current);

        uint TextsMemoryOffset = TextReader.ReadUInt32();

        // 65536 bytes holds any length a ushort can give.
        byte[] Buffer = new byte[65536];

        // Entries begin after the header. For example, with LanguagesCount 2 this is 3 + 8 = 11.
        uint CurrentEntryOffset = 3u + 4u * LanguagesCount;

        for (uint i = 0; i < TextsCount; i++)
        {
          TextStream.Seek(CurrentEntryOffset, SeekOrigin.Begin);
          
          // The key length counts its trailing NUL, so it must be at least 1.
          byte IDLength = TextReader.ReadByte();
          TextStream.Read(Buffer, 0, IDLength);

          string ID = Encoding.UTF8.GetString(Buffer, 0, IDLength - 1); //the last character it's going to be a 'NULL', so we can ignore that one.

          // Each entry then has one 6-byte slot per language: a uint offset and a ushort length.
          TextStream.Seek((int)Language * 6, SeekOrigin.Current);

          uint TextOffset = TextReader.ReadUInt32();
          ushort TextLength = TextReader.ReadUInt16();

          // Text offsets are relative to the start of this language's text block.
          TextStream.Seek(TextsMemoryOffset + TextOffset, SeekOrigin.Begin);
          TextStream.Read(Buffer, 0, TextLength);

          string Text = Encoding.UTF8.GetString(Buffer, 0, TextLength - 1); //the last character it's going to be a 'NULL', so we can ignore that one.

          // Dictionary.Add throws if the file holds the same key twice.
          Texts.Add(ID, Text);

          // The next entry follows the key and all language slots. With LanguagesCount 2 and a
          // 5-byte key: 11 + 1 + 5 + 12 = 29.
          CurrentEntryOffset += 1u + IDLength + 6u * LanguagesCount;
        }
      }
    }

    Resources.UnloadAsset(TextFile);

    _CurrentLanguage = Language;

    if (_IsInitialized && LanguageChanged != null)
    {
      LanguageChanged.Invoke(_CurrentLanguage);
    }

    _IsInitialized = true;
  }

  /// <summary>
  /// Spanish systems get Spanish; every other system language falls back to English.
  /// </summary>
  public static Languages GetSystemLanguage()
  {
    SystemLanguage Language = Application.systemLanguage;

    switch(Language)
    {
      case SystemLanguage.Spanish:
      {
        return Languages.Spanish;
      }
    }

    return Languages.English;
  }

  /// <summary>
  /// An unknown ID returns a visible message instead of throwing.
  /// </summary>
  public string GetText(string ID)
  {
    string Text;
    bool IsFound = Texts.TryGetValue(ID, out Text);

    if (IsFound)
    {
      return Text;
    }
    else
    {
      return "The following id has not been found: " + ID;
    }
  }
}
