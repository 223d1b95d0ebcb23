using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MyNote.Tests
{
  // The slips seen under Mono at 96 dpi with a mouse.
  public class SvisteTest
  {
    // A move with no button down neither draws on the page nor moves the size slider.
    [Fact]
    public void UnMovimentoSenzaTastoNonAgisce()
    {
      using(Form1 f = Banco.NuovoForm())
      {
        Banco.Tratto(f, 50, 50, 100, 50);
        Banco.Tocca(f, "MainPicture_MouseMove", 200, 200, MouseButtons.None);
        Assert.Equal(Banco.Sfondo.ToArgb(), Banco.Pixel(f, 150, 125).ToArgb());

        Banco.Pulsante(f, 1);
        Banco.Tocca(f, "BottomBar_Option_MouseMove", 200, 17, MouseButtons.None);
        Assert.Equal((byte)1, Banco.Campo<byte>(f, "PennaDimensione"));
      }
    }

    // A new page from the option strip keeps the strokes of the page it leaves, on that page.
    [Fact]
    public void NuovaPaginaSalvaLaPaginaAttuale()
    {
      using(Form1 f = Banco.NuovoForm())
      {
        Banco.Pulsante(f, 5);
        Banco.Pulsante(f, 5);
        Banco.Pulsante(f, 0);
        Banco.Pulsante(f, 0);
        Banco.Tratto(f, 20, 100, 220, 100);
        Banco.Opzione(f, 1);
        Assert.Equal("4/4", Banco.Campo<string>(f, "StatoPagine"));
      }
      Assert.True(Banco.Segnata("0.tmp"));
      Assert.False(Banco.Segnata("2.tmp"));
    }

    // Thumbnails and their buttons lie inside the picture, and a tap on the upper part
    // of a thumbnail in the second row opens that page.
    [Fact]
    public void LaGrigliaStaNellImmagineEITapColgonoLaPagina()
    {
      using(Form1 f = Banco.GrigliaDiPagine(9))
      {
        Banco.Pulsante(f, 3);
        // Last thumbnail: 165-225 by 175-240, its delete button (200-224 by 215-239) in the corner,
        // then the margin.
        Assert.Equal(Color.FromArgb(0xc0, 0x30, 0x30).ToArgb(), Banco.Pixel(f, 212, 227).ToArgb());
        Assert.Equal(Color.FromArgb(0xb0, 0x88, 0x50).ToArgb(), Banco.Pixel(f, 230, 245).ToArgb());

        Banco.Pulsante(f, 3);
        Banco.TapPagina(f, 45, 100);
        Assert.Equal("4/9", Banco.Campo<string>(f, "StatoPagine"));
      }
    }

    // A drag on block 2 moves the pages of block 2, and block 1 stays as it was.
    [Fact]
    public void SpostamentoSulSecondoBlocco()
    {
      using(Form1 f = Banco.NuovoForm())
      {
        for(int i = 0; i < 9; i++) Banco.Pulsante(f, 5);
        Banco.Tratto(f, 20, 100, 220, 100);
        Banco.Pulsante(f, 5);
        Banco.Pulsante(f, 5);
        Banco.Opzione(f, 0);
        Banco.Pulsante(f, 5);
        Assert.Equal("2/2", Banco.Campo<string>(f, "StatoPagine"));

        Banco.Trascina(f, 45, 195);
      }
      Assert.True(Banco.Segnata("11.tmp"));
      Assert.False(Banco.Segnata("9.tmp"));
      Assert.Equal(12, Directory.GetFiles(Banco.Note, "*_thumb.tmp").Length);
    }
  }
}
