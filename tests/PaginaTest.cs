using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MyNote.Tests
{
  // The jobs on a page: drawing, eraser, pen size, colour, style, navigation and settings.
  public class PaginaTest
  {
    static readonly int Nero = Color.Black.ToArgb();
    static readonly int Sfondo = Banco.Sfondo.ToArgb();

    // A stroke in the pen's colour; from size 5 a round dot; the page and its thumbnail are
    // saved when the page is left.
    [Fact]
    public void TrattoEPuntoTondoSalvatiLasciandoLaPagina()
    {
      using(Form1 f = Banco.NuovoForm())
      {
        byte[] miniatura = File.ReadAllBytes(Path.Combine(Banco.Note, "0_thumb.tmp"));
        Banco.Tratto(f, 20, 100, 220, 100);
        Assert.Equal(Nero, Banco.Pixel(f, 120, 100).ToArgb());

        Banco.Pulsante(f, 1);
        Banco.Tocca(f, "BottomBar_Option_MouseDown", 63, 17);
        Banco.Pulsante(f, 1);
        Banco.Tratto(f, 60, 200, 60, 200);
        Assert.Equal(Nero, Banco.Pixel(f, 64, 200).ToArgb());

        Banco.Pulsante(f, 5);
        Assert.True(Banco.Segnata("0.tmp"));
        Assert.NotEqual(miniatura, File.ReadAllBytes(Path.Combine(Banco.Note, "0_thumb.tmp")));
      }
    }

    // The eraser paints the background 20 px wide, and the ring is drawn at the pointer.
    [Fact]
    public void GommaLarga20PxConAnello()
    {
      using(Form1 f = Banco.NuovoForm())
      {
        Banco.Tratto(f, 20, 100, 220, 100);
        Banco.Pulsante(f, 2);
        Banco.Tratto(f, 120, 60, 120, 140);
        Assert.Equal(Sfondo, Banco.Pixel(f, 120, 100).ToArgb());
        Assert.Equal(Sfondo, Banco.Pixel(f, 128, 100).ToArgb());
        Assert.Equal(Nero, Banco.Pixel(f, 135, 100).ToArgb());

        using(Bitmap schermo = new Bitmap(240, 255))
        using(Graphics g = Graphics.FromImage(schermo))
        {
          Banco.Chiama(f, "MainPicture_Paint", null, new PaintEventArgs(g, new Rectangle(0, 0, 240, 255)));
          Assert.Equal(Color.DimGray.ToArgb(), schermo.GetPixel(120, 130).ToArgb());
        }
      }
    }

    // The slider is centred on the pointer, kept on the strip, and gives size x*50/width + 1.
    [Fact]
    public void DimensionePennaDalCursore()
    {
      using(Form1 f = Banco.NuovoForm())
      {
        Banco.Pulsante(f, 1);
        Banco.Tocca(f, "BottomBar_Option_MouseDown", 135, 17);
        Assert.Equal((short)120, Banco.Campo<short>(f, "PosizioneSlider"));
        Assert.Equal((byte)26, Banco.Campo<byte>(f, "PennaDimensione"));

        Banco.Tocca(f, "BottomBar_Option_MouseMove", 239, 17);
        Assert.Equal((short)210, Banco.Campo<short>(f, "PosizioneSlider"));
        Assert.Equal((byte)44, Banco.Campo<byte>(f, "PennaDimensione"));
      }
    }

    // A tap on the colour strip's second cell gives a red pen and hides the strip.
    [Fact]
    public void ColoreDallaStriscia()
    {
      using(Form1 f = Banco.NuovoForm())
      {
        Banco.Pulsante(f, 3);
        Banco.Tocca(f, "BottomBar_Option_MouseDown", 50, 17);
        Assert.False(Banco.Campo<PictureBox>(f, "BottomBar_Option").Visible);
        Banco.Tratto(f, 20, 100, 220, 100);
        Assert.Equal(Color.Red.ToArgb(), Banco.Pixel(f, 120, 100).ToArgb());
        // The strip's last pixel is still in its seventh cell.
        Banco.Pulsante(f, 3);
        Banco.Tocca(f, "BottomBar_Option_MouseDown", 239, 17);
        Banco.Tratto(f, 20, 120, 220, 120);
        Assert.Equal(Color.Indigo.ToArgb(), Banco.Pixel(f, 120, 120).ToArgb());
      }
    }

    // Lines with the chosen spacing clear the page; noughts and crosses come at once.
    [Fact]
    public void StileDellaPagina()
    {
      int linea = Color.DimGray.ToArgb();
      using(Form1 f = Banco.NuovoForm())
      {
        Banco.Tratto(f, 20, 100, 220, 100);
        Banco.Pulsante(f, 4);
        Banco.Tocca(f, "BottomBar_Option_MouseDown", 60, 17);
        Assert.True(Banco.Campo<PictureBox>(f, "BottomBar_Option").Visible);
        Banco.Tocca(f, "BottomBar_Option_MouseDown", 120, 17);
        Assert.Equal(linea, Banco.Pixel(f, 120, 45).ToArgb());
        Assert.Equal(linea, Banco.Pixel(f, 120, 90).ToArgb());
        Assert.Equal(Sfondo, Banco.Pixel(f, 120, 100).ToArgb());
        Assert.Equal(Sfondo, Banco.Pixel(f, 45, 20).ToArgb());

        Banco.Pulsante(f, 4);
        Banco.Tocca(f, "BottomBar_Option_MouseDown", 180, 17);
        Assert.False(Banco.Campo<PictureBox>(f, "BottomBar_Option").Visible);
        Assert.Equal(linea, Banco.Pixel(f, 80, 20).ToArgb());
        Assert.Equal(linea, Banco.Pixel(f, 20, 85).ToArgb());
        Assert.Equal(Sfondo, Banco.Pixel(f, 120, 45).ToArgb());
      }
    }

    // Back stays on the first page, forward past the last makes a new one.
    [Fact]
    public void NavigazioneTraLePagine()
    {
      using(Form1 f = Banco.NuovoForm())
      {
        Banco.Pulsante(f, 0);
        Assert.Equal("1/1", Banco.Campo<string>(f, "StatoPagine"));
        Banco.Pulsante(f, 5);
        Assert.Equal("2/2", Banco.Campo<string>(f, "StatoPagine"));
        Assert.True(File.Exists(Path.Combine(Banco.Note, "1_thumb.tmp")));
        Banco.Pulsante(f, 0);
        Assert.Equal("1/2", Banco.Campo<string>(f, "StatoPagine"));
        Banco.Pulsante(f, 5);
        Assert.Equal("2/2", Banco.Campo<string>(f, "StatoPagine"));
      }
    }

    // Colour, style, spacing and pen size come back from settings.dat at the next start.
    [Fact]
    public void ImpostazioniAlRiavvio()
    {
      using(Form1 f = Banco.NuovoForm())
      {
        Banco.Pulsante(f, 3);
        Banco.Tocca(f, "BottomBar_Option_MouseDown", 190, 17);
        Banco.Pulsante(f, 4);
        Banco.Tocca(f, "BottomBar_Option_MouseDown", 140, 17);
        Banco.Tocca(f, "BottomBar_Option_MouseDown", 200, 17);
        Banco.Pulsante(f, 1);
        Banco.Tocca(f, "BottomBar_Option_MouseDown", 135, 17);
        Banco.Chiama(f, "Form1_Closing", null, new System.ComponentModel.CancelEventArgs());
      }
      using(Form1 f = new Form1())
      {
        Assert.Equal((byte)5, Banco.Campo<byte>(f, "ColoreSelezionato"));
        Assert.Equal((byte)3, Banco.Campo<byte>(f, "StileSelezionato"));
        Assert.Equal((byte)2, Banco.Campo<byte>(f, "GrandezzaStile"));
        Assert.Equal((byte)26, Banco.Campo<byte>(f, "PennaDimensione"));
      }
    }
  }
}
