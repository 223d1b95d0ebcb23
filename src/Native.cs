using System;
using System.Drawing;

namespace Native
{
  // The imaging library's interfaces, with only the members that Form1 calls.

  public enum BufferDisposalFlag
  {
    BufferDisposalFlagNone
  }

  public interface IImagingFactory
  {
    void CreateImageFromBuffer(byte[] buffer, int size, BufferDisposalFlag disposalFlag, out IImage image);
    void CreateImageFromFile(string filename, out IImage image);
  }

  public interface IImage
  {
    void GetThumbnail(uint thumbWidth, uint thumbHeight, out IImage thumbImage);
    void Draw(IntPtr hdc, ref Rectangle dstRect, IntPtr srcRect);
  }
}
