/*
 * Named colours that score the distance of a packed 32-bit value from themselves.
 */
using System;

namespace File47To46 {
  class Colour {
    public Colour(string name, uint value) {
      this.Name = name;
      this.Value = value;
    }
    /// <summary>
    /// Sums the absolute red, green and blue byte gaps and ignores the top byte, so 0x102030
    /// against 0 scores 96; no score can exceed 765.
    /// </summary>
    public virtual uint Difference(uint v) {
      uint ir = (v >> 16) & 0xff;
      int ig = (int)((v >> 8) & 0xff);
      int ib = (int)(v & 0xff);
      int valuer = (int)(Value >> 16) & 0xff;
      int valueg = (int)((Value >> 8) & 0xff);
      int valueb = (int)(Value & 0xff);
      return (uint)(Math.Abs((int)ir - valuer)
                  + Math.Abs(ig - valueg)
                  + Math.Abs(ib - valueb));
    }
    public string Name { get; protected set; }
    public uint Value { get; protected set; }
  }

  class TransparentColour : Colour {
    public TransparentColour() : base("Transparent", 0x00000000) { }
    /// <summary>
    /// Scores only the top byte, times four, so a top byte of 0 scores 0 and 0xff scores 1020.
    /// </summary>
    public override uint Difference(uint value) {
      return ((value >> 24) & 0xff) * 4;
    }
  }
}
