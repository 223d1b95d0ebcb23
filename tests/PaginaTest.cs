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
    static readonly int Sfondo = Blocco.Sfondo.ToArgb();

    // J2: a stroke in the pen's colour; from size 5 a round dot; the page and its thumbnail are
    // saved when the page is left.
    [Fact]
    public void TrattoEPuntoTondoSalvatiLasciandoLaPagina()
    {
      using(Form1 f = Blocco.NuovoForm())
      {
        byte[] miniatura = File.ReadAllBytes(Path.Combine(Blocco.Note, "0_thumb.tmp"));
        Blocco.Tratto(f, 20, 100, 220, 100);
        Assert.Equal(Nero, Blocco.Pixel(f, 120, 100).ToArgb());

        Blocco.Pulsante(f, 1);
        Blocco.Tocca(f, "BottomBar_Option_MouseDown", 63, 17);
        Blocco.Pulsante(f, 1);
        Blocco.Tratto(f, 60, 200, 60, 200);
        Assert.Equal(Nero, Blocco.Pixel(f, 64, 200).ToArgb());

        Blocco.Pulsante(f, 5);
        Assert.True(Blocco.Segnata("0.tmp"));
        Assert.NotEqual(miniatura, File.ReadAllBytes(Path.Combine(Blocco.Note, "0_thumb.tmp")));
      }
    }

    // J3: the eraser paints the background 20 px wide, and the ring is drawn at the pointer.
    [Fact]
    public void GommaLarga20PxConAnello()
    {
      using(Form1 f = Blocco.NuovoForm())
      {
        Blocco.Tratto(f, 20, 100, 220, 100);
        Blocco.Pulsante(f, 2);
        Blocco.Tratto(f, 120, 60, 120, 140);
        Assert.Equal(Sfondo, Blocco.Pixel(f, 120, 100).ToArgb());
        Assert.Equal(Sfondo, Blocco.Pixel(f, 128, 100).ToArgb());
        Assert.Equal(Nero, Blocco.Pixel(f, 135, 100).ToArgb());

        using(Bitmap schermo = new Bitmap(240, 255))
        using(Graphics g = Graphics.FromImage(schermo))
        {
          Blocco.Chiama(f, "MainPicture_Paint", null, new PaintEventArgs(g, new Rectangle(0, 0, 240, 255)));
          Assert.Equal(Color.DimGray.ToArgb(), schermo.GetPixel(120, 130).ToArgb());
        }
      }
    }

    // J4: the slider is centred on the pointer, kept on the strip, and gives size x*50/width + 1.
    [Fact]
    public void DimensionePennaDalCursore()
    {
      using(Form1 f = Blocco.NuovoForm())
      {
        Blocco.Pulsante(f, 1);
        Blocco.Tocca(f, "BottomBar_Option_MouseDown", 135, 17);
        Assert.Equal((short)120, Blocco.Campo<short>(f, "PosizioneSlider"));
        Assert.Equal((byte)26, Blocco.Campo<byte>(f, "PennaDimensione"));

        Blocco.Tocca(f, "BottomBar_Option_MouseMove", 239, 17);
        Assert.Equal((short)210, Blocco.Campo<short>(f, "PosizioneSlider"));
        Assert.Equal((byte)44, Blocco.Campo<byte>(f, "PennaDimensione"));
      }
    }

    // J5: a tap on the colour strip's second cell gives a red pen and hides the strip.
    [Fact]
    public void ColoreDallaStriscia()
    {
      using(Form1 f = Blocco.NuovoForm())
      {
        Blocco.Pulsante(f, 3);
        Blocco.Tocca(f, "BottomBar_Option_MouseDown", 50, 17);
        Assert.False(Blocco.Campo<PictureBox>(f, "BottomBar_Option").Visible);
        Blocco.Tratto(f, 20, 100, 220, 100);
        Assert.Equal(Color.Red.ToArgb(), Blocco.Pixel(f, 120, 100).ToArgb());
        // The strip's last pixel is still in its seventh cell.
        Blocco.Pulsante(f, 3);
        Blocco.Tocca(f, "BottomBar_Option_MouseDown", 239, 17);
        Blocco.Tratto(f, 20, 120, 220, 120);
        Assert.Equal(Color.Indigo.ToArgb(), Blocco.Pixel(f, 120, 120).ToArgb());
      }
    }

    // J6: lines with the chosen spacing clear the page; noughts and crosses come at once.
    [Fact]
    public void StileDellaPagina()
    {
      int linea = Color.DimGray.ToArgb();
      using(Form1 f = Blocco.NuovoForm())
      {
        Blocco.Tratto(f, 20, 100, 220, 100);
        Blocco.Pulsante(f, 4);
        Blocco.Tocca(f, "BottomBar_Option_MouseDown", 60, 17);
        Assert.True(Blocco.Campo<PictureBox>(f, "BottomBar_Option").Visible);
        Blocco.Tocca(f, "BottomBar_Option_MouseDown", 120, 17);
        Assert.Equal(linea, Blocco.Pixel(f, 120, 45).ToArgb());
        Assert.Equal(linea, Blocco.Pixel(f, 120, 90).ToArgb());
        Assert.Equal(Sfondo, Blocco.Pixel(f, 120, 100).ToArgb());
        Assert.Equal(Sfondo, Blocco.Pixel(f, 45, 20).ToArgb());

        Blocco.Pulsante(f, 4);
        Blocco.Tocca(f, "BottomBar_Option_MouseDown", 180, 17);
        Assert.False(Blocco.Campo<PictureBox>(f, "BottomBar_Option").Visible);
        Assert.Equal(linea, Blocco.Pixel(f, 80, 20).ToArgb());
        Assert.Equal(linea, Blocco.Pixel(f, 20, 85).ToArgb());
        Assert.Equal(Sfondo, Blocco.Pixel(f, 120, 45).ToArgb());
      }
    }

    // J7: back stays on the first page, forward past the last makes a new one.
    [Fact]
    public void NavigazioneTraLePagine()
    {
      using(Form1 f = Blocco.NuovoForm())
      {
        Blocco.Pulsante(f, 0);
        Assert.Equal("1/1", Blocco.Campo<string>(f, "StatoPagine"));
        Blocco.Pulsante(f, 5);
        Assert.Equal("2/2", Blocco.Campo<string>(f, "StatoPagine"));
        Assert.True(File.Exists(Path.Combine(Blocco.Note, "1_thumb.tmp")));
        Blocco.Pulsante(f, 0);
        Assert.Equal("1/2", Blocco.Campo<string>(f, "StatoPagine"));
        Blocco.Pulsante(f, 5);
        Assert.Equal("2/2", Blocco.Campo<string>(f, "StatoPagine"));
      }
    }

    // J16: colour, style, spacing and pen size come back from settings.dat at the next start.
    [Fact]
    public void ImpostazioniAlRiavvio()
    {
      using(Form1 f = Blocco.NuovoForm())
      {
        Blocco.Pulsante(f, 3);
        Blocco.Tocca(f, "BottomBar_Option_MouseDown", 190, 17);
        Blocco.Pulsante(f, 4);
        Blocco.Tocca(f, "BottomBar_Option_MouseDown", 140, 17);
        Blocco.Tocca(f, "BottomBar_Option_MouseDown", 200, 17);
        Blocco.Pulsante(f, 1);
        Blocco.Tocca(f, "BottomBar_Option_MouseDown", 135, 17);
        Blocco.Chiama(f, "Form1_Closing", null, new System.ComponentModel.CancelEventArgs());
      }
      using(Form1 f = new Form1())
      {
        Assert.Equal((byte)5, Blocco.Campo<byte>(f, "ColoreSelezionato"));
        Assert.Equal((byte)3, Blocco.Campo<byte>(f, "StileSelezionato"));
        Assert.Equal((byte)2, Blocco.Campo<byte>(f, "GrandezzaStile"));
        Assert.Equal((byte)26, Blocco.Campo<byte>(f, "PennaDimensione"));
      }
    }
  }
}
