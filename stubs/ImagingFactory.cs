// Stand-in for the Windows CE imaging library (the COM object behind CLSID
// 327ABDA8-072B-11D3-9D7B-0000F81EF32E), which can't be had off the handheld. It does the same
// work with System.Drawing: decodes a buffer or a file, makes thumbnails and draws them into a
// device context. No file is kept open, since the page files are overwritten and renamed later.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

namespace Native
{
  public class ImagingFactory : IImagingFactory
  {
    public void CreateImageFromBuffer(byte[] buffer, int size, BufferDisposalFlag disposalFlag, out IImage image)
    {
      using(MemoryStream ms = new MemoryStream(buffer, 0, size))
      using(Image decoded = Image.FromStream(ms))
        image = new Immagine(new Bitmap(decoded));
    }

    public void CreateImageFromFile(string filename, out IImage image)
    {
      byte[] buffer = File.ReadAllBytes(filename);
      CreateImageFromBuffer(buffer, buffer.Length, BufferDisposalFlag.BufferDisposalFlagNone, out image);
    }

    class Immagine : IImage
    {
      Bitmap bitmap;

      public Immagine(Bitmap bitmap)
      {
        this.bitmap = bitmap;
      }

      public void GetThumbnail(uint thumbWidth, uint thumbHeight, out IImage thumbImage)
      {
        Bitmap thumb = new Bitmap((int)thumbWidth, (int)thumbHeight);
        using(Graphics g = Graphics.FromImage(thumb))
        {
          // libgdiplus's default filter samples too few pixels: a pen's thin line would vanish.
          g.InterpolationMode = InterpolationMode.HighQualityBicubic;
          g.DrawImage(bitmap, 0, 0, (int)thumbWidth, (int)thumbHeight);
        }
        thumbImage = new Immagine(thumb);
      }

      public void Draw(IntPtr hdc, ref Rectangle dstRect, IntPtr srcRect)
      {
        using(Graphics g = Graphics.FromHdc(hdc))
          g.DrawImage(bitmap, dstRect);
      }
    }
  }
}
