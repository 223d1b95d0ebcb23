using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace MyNote.Tests
{
  // The slips seen under Mono at 96 dpi with a mouse.
  public class SvisteTest
  {
    // J2, J4: a move with no button down neither draws on the page nor moves the size slider.
    [Fact]
    public void UnMovimentoSenzaTastoNonAgisce()
    {
      using(Form1 f = Blocco.NuovoForm())
      {
        Blocco.Tratto(f, 50, 50, 100, 50);
        Blocco.Tocca(f, "MainPicture_MouseMove", 200, 200, MouseButtons.None);
        Assert.Equal(Blocco.Sfondo.ToArgb(), Blocco.Pixel(f, 150, 125).ToArgb());

        Blocco.Pulsante(f, 1);
        Blocco.Tocca(f, "BottomBar_Option_MouseMove", 200, 17, MouseButtons.None);
        Assert.Equal((byte)1, Blocco.Campo<byte>(f, "PennaDimensione"));
      }
    }

    // J9: a new page from the option strip keeps the strokes of the page it leaves, on that page.
    [Fact]
    public void NuovaPaginaSalvaLaPaginaAttuale()
    {
      using(Form1 f = Blocco.NuovoForm())
      {
        Blocco.Pulsante(f, 5);
        Blocco.Pulsante(f, 5);
        Blocco.Pulsante(f, 0);
        Blocco.Pulsante(f, 0);
        Blocco.Tratto(f, 20, 100, 220, 100);
        Blocco.Opzione(f, 1);
        Assert.Equal("4/4", Blocco.Campo<string>(f, "StatoPagine"));
      }
      Assert.True(Blocco.Segnata("0.tmp"));
      Assert.False(Blocco.Segnata("2.tmp"));
    }

    // J10, J13: thumbnails and their buttons lie inside the picture, and a tap on the upper part
    // of a thumbnail in the second row opens that page.
    [Fact]
    public void LaGrigliaStaNellImmagineEITapColgonoLaPagina()
    {
      using(Form1 f = Blocco.GrigliaDiPagine(9))
      {
        Blocco.Pulsante(f, 3);
        // Last thumbnail: 165-225 by 175-240, its delete button (200-224 by 215-239) in the corner,
        // then the margin.
        Assert.Equal(Color.FromArgb(0xc0, 0x30, 0x30).ToArgb(), Blocco.Pixel(f, 212, 227).ToArgb());
        Assert.Equal(Color.FromArgb(0xb0, 0x88, 0x50).ToArgb(), Blocco.Pixel(f, 230, 245).ToArgb());

        Blocco.Pulsante(f, 3);
        Blocco.TapPagina(f, 45, 100);
        Assert.Equal("4/9", Blocco.Campo<string>(f, "StatoPagine"));
      }
    }

    // J15: a drag on block 2 moves the pages of block 2, and block 1 stays as it was.
    [Fact]
    public void SpostamentoSulSecondoBlocco()
    {
      using(Form1 f = Blocco.NuovoForm())
      {
        for(int i = 0; i < 9; i++) Blocco.Pulsante(f, 5);
        Blocco.Tratto(f, 20, 100, 220, 100);
        Blocco.Pulsante(f, 5);
        Blocco.Pulsante(f, 5);
        Blocco.Opzione(f, 0);
        Blocco.Pulsante(f, 5);
        Assert.Equal("2/2", Blocco.Campo<string>(f, "StatoPagine"));

        Blocco.Trascina(f, 45, 195);
      }
      Assert.True(Blocco.Segnata("11.tmp"));
      Assert.False(Blocco.Segnata("9.tmp"));
      Assert.Equal(12, Directory.GetFiles(Blocco.Note, "*_thumb.tmp").Length);
    }
  }
}
