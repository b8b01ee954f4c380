/*
 * Holds the version range the converter accepts and two colour palettes built from Tools.RGB
 * values, each ending in a transparent entry. Converter.Convert checks a file's version against
 * Min and Max. The palettes are plain arrays of Colour objects whose Difference methods score a
 * packed value against each entry.
 */
using System;

namespace File47To46 {
  static class Constants {
    /// <summary>
    /// Converter.Convert hands back files older than this unconverted rather than rejecting them.
    /// </summary>
    public static readonly Version Min = new Version("4.7.0");
    /// <summary>
    /// Converter.Convert throws for any file version above this, including every 6.x version.
    /// </summary>
    public static readonly Version Max = new Version("5.999.999");
    /// <summary>
    /// Seventeen entries: sixteen opaque colours plus transparency. Each one also appears in
    /// Palette with the same name and value.
    /// </summary>
    public static readonly Colour[] SupportedPalette = new Colour[] {
      new Colour("Navy", Tools.RGB(25, 116, 210)),
      new Colour("Green", Tools.RGB(23, 128, 109)),
      new Colour("Teal", Tools.RGB(24, 167, 181)),
      new Colour("Maroon", Tools.RGB(0x80, 0, 0)),
      new Colour("Purple", Tools.RGB(0x80, 0, 0x80)),
      new Colour("Olive", Tools.RGB(180, 103, 77)),
      new Colour("Blue", Tools.RGB(31, 117, 254)),
      new Colour("Lime", Tools.RGB(118, 255, 122)),
      new Colour("Aqua", Tools.RGB(0, 255, 255)),
      new Colour("Red", Tools.RGB(255, 32, 77)),
      new Colour("Fuchsia", Tools.RGB(195, 100, 197)),
      new Colour("Yellow", Tools.RGB(255, 255, 153)),
      new Colour("Black", Tools.RGB(0, 0, 0)),
      new Colour("Gray", Tools.RGB(128, 128, 128)),
      new Colour("Silver", Tools.RGB(207, 197, 194)),
      new Colour("White", Tools.RGB(255, 255, 255)),
      new TransparentColour (),
    };
    /// <summary>
    /// Thirty-four entries. Several names share one value (Cyan and Teal, Olive and Brown, Yellow
    /// and Canary, Charcoal and Gray), so their Difference scores always tie.
    /// </summary>
    public static readonly Colour[] Palette = new Colour[] {
      new Colour("Navy", Tools.RGB(25, 116, 210)),
      new Colour("Midnight", Tools.RGB(26, 72, 118)),
      new Colour("Green", Tools.RGB(23, 128, 109)),
      new Colour("Cyan", Tools.RGB(24, 167, 181)),
      new Colour("Teal", Tools.RGB(24, 167, 181)),
      new Colour("Maroon", Tools.RGB(0x80, 0, 0)),
      new Colour("Purple", Tools.RGB(0x80, 0, 0x80)),
      new Colour("Olive", Tools.RGB(180, 103, 77)),
      new Colour("Brown", Tools.RGB(180, 103, 77)),
      new Colour("Blue", Tools.RGB(31, 117, 254)),
      new Colour("Lime", Tools.RGB(118, 255, 122)),
      new Colour("Aqua", Tools.RGB(0, 255, 255)),
      new Colour("Red", Tools.RGB(255, 32, 77)),
      new Colour("Salmon", Tools.RGB(255, 155, 170)),
      new Colour("Fuchsia", Tools.RGB(195, 100, 197)),
      new Colour("Yellow", Tools.RGB(255, 255, 153)),
      new Colour("Canary", Tools.RGB(255, 255, 153)),
      new Colour("Black", Tools.RGB(0, 0, 0)),
      new Colour("Charcoal", Tools.RGB(128, 128, 128)),
      new Colour("Gray", Tools.RGB(128, 128, 128)),
      new Colour("Silver", Tools.RGB(207, 197, 194)),
      new Colour("Wolf", Tools.RGB(219, 215, 210)),
      new Colour("White", Tools.RGB(255, 255, 255)),
      new Colour("Jade", Tools.RGB(192, 220, 192)),
      new Colour("Banana", Tools.RGB(250, 231, 181)),
      new Colour("Asparagus", Tools.RGB(135, 169, 107)),
      new Colour("Fern", Tools.RGB(113, 188, 120)),
      new Colour("Skyblue", Tools.RGB(128, 218, 235)),
      new Colour("Periwinkle", Tools.RGB(197, 208, 230)),
      new Colour("Cream", Tools.RGB(255, 251, 240)),
      new Colour("Orange", Tools.RGB(255, 117, 56)),
      new Colour("Pink", Tools.RGB(255, 170, 204)),
      new Colour("Almond", Tools.RGB(239, 222, 205)),
      new TransparentColour (),
    };

  }
}
