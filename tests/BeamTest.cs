using System.Drawing;
using System.IO;
using Xunit;

namespace MyNote.Tests
{
  public class BeamTest
  {
    // In beam mode a tap on page 1's thumbnail hands "Note 1.jpg" to beam.exe, and MyNote's
    // own copy is deleted once beam.exe exits. A tap on an empty slot does nothing.
    [Fact]
    public void LaPaginaVieneInviataComeJpeg()
    {
      string inviata = "/windows/Beamed/Note 1.jpg";
      File.Delete(inviata);
      using(Form1 f = Banco.NuovoForm())
      {
        Banco.Opzione(f, 0);
        Banco.Pulsante(f, 4);
        Banco.TapPagina(f, 40, 40);
        // An empty slot has no page to send.
        Banco.TapPagina(f, 120, 40);
      }
      Assert.False(File.Exists(Path.Combine(Banco.Note, "Note 1.jpg")));
      byte[] jpeg = File.ReadAllBytes(inviata);
      Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { jpeg[0], jpeg[1] });
      using(Bitmap pagina = new Bitmap(inviata))
        Assert.Equal(new Size(240, 255), pagina.Size);
    }
  }
}
