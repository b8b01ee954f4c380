/*
 * Applies a uniform scale to a Graphics on construction; Dispose resets its transform back to
 * identity.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ComponentWizard {
    class Scale:IDisposable {
        Graphics oGraphics;
        public Scale(Graphics g, float f) {
            oGraphics = g;
            oGraphics.ScaleTransform(f, f);
        }

        public virtual void Dispose() {
            oGraphics.ResetTransform();
        }
    }
}
