/*
 * Implements a drawing notebook where each page is a bitmap kept in a Note folder beside the
 * executable, as N.tmp (PNG data) plus N_thumb.tmp (its thumbnail). The form has two modes. In
 * note view the user draws on one page with a pen or eraser. In grid view the user browses
 * thumbnails nine at a time, and taps open, save, delete or send a page while a long press drags a
 * page to a new position. Pen colour, page style and pen width come from a pop-up option bar and
 * are stored in settings.dat on close. Before the code switches page or enters grid view it calls
 * SalvaImmagineTemporanea while still in note view, so pending strokes reach disk before files are
 * reread or renamed.
 */
using Native;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using MyNote.Properties;
using System.Reflection;
using System.Runtime.InteropServices;


namespace MyNote
{
  /// <summary>
  /// Sizes that depend on display scale are picked by comparing CurrentAutoScaleDimensions.Width
  /// with 192; any other value takes the smaller set.
  /// </summary>
  public class Form1 : System.Windows.Forms.Form
  {
    private System.Windows.Forms.PictureBox TopBar;
    private System.Windows.Forms.PictureBox BottomBar;
    private System.Windows.Forms.PictureBox MainPicture;
    private System.Windows.Forms.PictureBox TopBar_Option;
    private System.Windows.Forms.PictureBox BottomBar_Option;
    private System.Windows.Forms.Panel InfoAbout;
    private System.Windows.Forms.PictureBox IconaCYVERA;
    private System.Windows.Forms.Label LabelAutore;
    private System.Windows.Forms.Label VersioneApplicazione;
    private System.Windows.Forms.Label TitoloApplicazione;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label Autore;
    private System.Windows.Forms.Timer TimerPerSpostamentoPagine;

    /// <summary>
    /// True while the thumbnail grid is shown, false while one page is open for drawing; most
    /// handlers branch on it.
    /// </summary>
    private bool GrigliaInVista;
    /// <summary>
    /// The option-bar methods set at most one of these three flags, and the flag tells the option
    /// bar's mouse and paint handlers which content is showing.
    /// </summary>
    private bool OpzioniDimensioneInVista;
    private bool OpzioniColoreInVista;
    private bool OpzioniStileInVista;
    /// <summary>
    /// Zero-based number of the open page, which is also the number in its file names. The
    /// constructor sets it to -1 only so that the next step lands on page 0.
    /// </summary>
    private short NumeroImmagineAttuale;
    /// <summary>
    /// Count of pages on disk; valid page numbers run from 0 to PagineTotali-1.
    /// </summary>
    private short PagineTotali;
    /// <summary>
    /// Draws on MainPicture.Image. Each place that replaces that image disposes this object and
    /// builds a new one from the new image, so strokes always reach the image shown.
    /// </summary>
    private Graphics Grafica;
    private Bitmap ImmagineSlider;
    /// <summary>
    /// Pen colour as a brush; it is also used to fill the round dots of wide strokes.
    /// </summary>
    private SolidBrush PennaColore;
    private Pen Penna;
    /// <summary>
    /// Thumbnail that follows the finger during a page drag; it is loaded by the timer tick and
    /// disposed on release.
    /// </summary>
    private Bitmap immagineDaSpostare;
    private byte numeroPaginaDaSpostare;
    /// <summary>
    /// Left edge, in pixels, of the slider knob in the pen-size bar.
    /// </summary>
    private short PosizioneSlider;
    /// <summary>
    /// Ends of the current stroke segment; endX and endY also place the eraser ring in
    /// MainPicture_Paint.
    /// </summary>
    private short startX;
    private short startY;
    private short endX;
    private short endY;
    /// <summary>
    /// Press point in grid view; during a drag it holds the finger position where the thumbnail is
    /// centred.
    /// </summary>
    private short pox;
    private short poy;
    /// <summary>
    /// Page style index 0 to 5, taken from six slots of the style bar.
    /// </summary>
    private byte StileSelezionato;
    /// <summary>
    /// Line-spacing choice 0 to 2, turned into spazioTraLinee by ImpostaStileDellaPagina.
    /// </summary>
    private byte GrandezzaStile;
    private byte spazioTraLinee;
    /// <summary>
    /// Colour index 0 to 6, matching the seven cells of the colour bar.
    /// </summary>
    private byte ColoreSelezionato;
    private int Larghezza;
    private int Altezza;

    private IContainer components = null;

    /// <summary>
    /// Eraser toggle; the bottom-bar buttons other than the eraser button turn it off.
    /// </summary>
    private bool gomma = false;
    /// <summary>
    /// Overlay copied over a bottom-bar button to shade it when it has nothing to do.
    /// </summary>
    private Bitmap ombraPulsanti = Resources.BordoConOmbra2;
    private Bitmap barStyle = Resources.BarStyle;
    private Bitmap barColor = Resources.BarColor;

    private Font FontTitolo = new Font("HelveticaNeue LT 35 Thin", 9f, FontStyle.Regular);
    private Font FontDime = new Font("HelveticaNeue LT 35 Thin", 7f, FontStyle.Regular);
    private SolidBrush PennelloTitolo = new SolidBrush(Color.Black);
    private StringFormat sf = new StringFormat();

    /// <summary>
    /// Grid tap mode: 0 opens the page, 1 saves it as PNG, 2 deletes it, 3 sends it. Grid bar
    /// buttons 2 to 4 toggle it.
    /// </summary>
    private byte Disegna = 0;
    string PercorsoEXE = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/";      //Percorso dove è collocato l'EXE sul palmare
    /// <summary>
    /// Set by drawing and by applying a style; SalvaImmagineTemporanea writes only while it is
    /// true.
    /// </summary>
    bool ImmagineModificata = false;
    /// <summary>
    /// Page background, also used as the eraser colour so that erasing restores the background.
    /// </summary>
    Color ColoreSfondo = Color.FromArgb(255, 230, 173);
    StringFormat Centra = new StringFormat();
    Font FontScritta = new Font("Tahoma", 10f, FontStyle.Regular);
    SolidBrush PennelloScrittaSlider = new SolidBrush(Color.White);


    /// <summary>
    /// Pen width in pixels. It is loaded from settings and otherwise set from the slider position.
    /// </summary>
    byte PennaDimensione = 1;
    Pen PennaPerLinee = new Pen(Color.DimGray);
    /// <summary>
    /// Inset of ruled lines from the page edges; at 0 they span the whole page.
    /// </summary>
    byte margineLateraleLinee = 0;
    /// <summary>
    /// Number of the first page in the shown 3 by 3 block. The grid buttons keep it a multiple of
    /// 9.
    /// </summary>
    byte shift = 0;
    /// <summary>
    /// Set by the timer tick once a long press turns into a drag, and cleared when the finger
    /// lifts.
    /// </summary>
    bool PaginaDaSpostare = false;

    /// <summary>
    /// Gap in pixels between thumbnails and around the grid.
    /// </summary>
    byte Margine = 15;
    /// <summary>
    /// How much narrower and shorter the page image is than its thumbnail, which leaves room for
    /// the shadow frame.
    /// </summary>
    byte PixelPerBordox = 5;
    byte PixelPerBordoy = 8;
    /// <summary>
    /// Distance from the right and bottom of a thumbnail at which the grid mode button is drawn.
    /// </summary>
    byte DimensionePulsanti = 50;

    /// <summary>
    /// Number of pen widths the slider spans across the full bar width.
    /// </summary>
    byte grandezze = 50;
    /// <summary>
    /// Page status text drawn on the lower half of the top bar.
    /// </summary>
    string StatoPagine = "";

    public Form1()
    {
      // sf centres the title and status text in TopBar_Paint.
      sf.Alignment = StringAlignment.Center;
      sf.LineAlignment  = StringAlignment.Center;
      InitializeComponent();

      Centra.Alignment  = StringAlignment.Center;
      Centra.LineAlignment  = StringAlignment.Center;
      
      // 192 dpi is double the designed 96 dpi. At 96 dpi the border offsets and button size are
      // halved.
      if(base.CurrentAutoScaleDimensions.Width == 192f)
      {
         // Three thumbnails share a row with four gaps. For a 240 by 255 picture with Margine 15,
         // each thumbnail is (240-60)/3 = 60 by (255-60)/3 = 65.
         Larghezza = (MainPicture.Width-Margine*4)/3;                                                               //Calcolo la larghezza delle pagine in modo che ci sia lo stesso spazio tra i bordi in entrambi sensi       
         Altezza = (MainPicture.Height - Margine * 4) / 3;                                                        //Calcolo l'altezza delle pagine in modo che ci sia lo stesso spazio tra i bordi in entrambi sensi
      }
      else 
      {
       Larghezza = (MainPicture.Width-Margine*4)/3;                                                             //Calcolo la larghezza delle pagine in modo che ci sia lo stesso spazio tra i bordi in entrambi sensi       
       Altezza = (MainPicture.Height-Margine*4)/3;                                                              //Calcolo l'altezza delle pagine in modo che ci sia lo stesso spazio tra i bordi in entrambi sensi
       // Integer halving gives 5/2 = 2, 8/2 = 4 and 50/2 = 25.
       PixelPerBordox /= 2;
       PixelPerBordoy /= 2;
       DimensionePulsanti /= 2;
      }

      // The folder has to exist before CaricaLeNoteGiaPresenti lists it and before any page is
      // saved into it.
      if(!Directory.Exists(PercorsoEXE+"Note/"))                                                                 //Controlla l'esistenza della cartella "Note" e se non c'è la crea
        Directory.CreateDirectory(PercorsoEXE+"Note/");

      // Has to run before CaricaLeNoteGiaPresenti, because the grid path reaches MostraGriglia,
      // which disposes BottomBar.Image without checking it for null.
      CaricaImmaginiSOLOPrimoAvvio();                                                                             //Carica le immagini della barra superiore e inferiore
      // Runs before ImpostaColoreSelezionato so the pen is built with the stored colour and width.
      // Without a settings file the fields keep their defaults: black, width 1.
      CaricaImpostazioni();                                                                                       //Carica le impostazioni della penna e del colore cosi come le abbiamo lasciate
      ImpostaColoreSelezionato();

      // With saved pages the form opens in grid view. Otherwise the index becomes -1 so
      // PaginaSuccessiva steps to 0, finds no page there, and creates and saves page 0.
      if(!CaricaLeNoteGiaPresenti())                                                                              //Se non ci sono note salvate crea la prima nota vuota e la visualizza
      {
        NumeroImmagineAttuale = -1;
        PaginaSuccessiva();
      }

      // Inverse of ImpostaDimensionePenna: with a bar width of 240 and a pen width of 26, the
      // slider sits at 25*240/50 = 120.
      PosizioneSlider = (short)((PennaDimensione-1)*BottomBar_Option.Width/grandezze);
      GestisciPagine();
    }

    void GestisciPagine()
    {
      byte pagine;
      if(GrigliaInVista)
      { 
        // Counts blocks of nine by rounding up. With 10 pages, 10/9 = 1 plus 1 for the remainder
        // gives 2, so shift 9 shows "2/2".
        pagine = (byte)(PagineTotali/9);
        if(PagineTotali%9 > 0) pagine++;
        StatoPagine = ((shift/9)+1)+"/"+pagine;
      }
      else
      { 
        // In note view the text is the one-based page number over the total, for example "1/3" on
        // page 0.
        StatoPagine = (NumeroImmagineAttuale+1)+"/"+PagineTotali;
      }
      TopBar.Invalidate();
    }

    /// <summary>
    /// Writes four bytes in a fixed order that CaricaImpostazioni reads back in the same order; any
    /// I/O error is ignored.
    /// </summary>
    void SalvaImpostazioni()
    {
        try
        {
          FileStream fs = File.Create(PercorsoEXE+"settings.dat");
          BinaryWriter w = new BinaryWriter(fs);
          w.Write(ColoreSelezionato);
          w.Write(StileSelezionato);
          w.Write(GrandezzaStile);
          w.Write(PennaDimensione);
          w.Close();
          fs.Close();
        }
        catch {}
    }

    /// <summary>
    /// Returns false when the file is missing or shorter than four bytes. Fields read before the
    /// failure keep their new values.
    /// </summary>
    bool CaricaImpostazioni()
    {
      try
      {
        FileStream fs = File.OpenRead(PercorsoEXE+"settings.dat");
        BinaryReader r = new BinaryReader(fs);
        ColoreSelezionato = r.ReadByte();
        StileSelezionato = r.ReadByte();
        GrandezzaStile = r.ReadByte();
        PennaDimensione = r.ReadByte();
        r.Close();
        fs.Close();
      }
      catch
      {
        return false;
      }

        return true;
    }

    //Carica le immagini solo all'avio del programma
    void CaricaImmaginiSOLOPrimoAvvio()
    {
      TopBar.Image = Resources.TopBar;
      
      // The bottom bar image matches the current mode, grid or note.
      if(GrigliaInVista) BottomBar.Image = Resources.BottomBar_Grid;
      else BottomBar.Image = Resources.BottomBar_Note;
    }

    //Salva l'immagine temporanea se c'è una modifica e quando serve
    void SalvaImmagineTemporanea()
    {
      // Writes only in note view, only when a page image exists and only when it has changes. The
      // flag is cleared first, and the page file is written before the thumbnail because
      // SalvaThumb reads that file back.
      if(!GrigliaInVista)
        if(MainPicture.Image != null)
          if(ImmagineModificata)
          {
            ImmagineModificata = false;
            // The data is PNG despite the .tmp extension.
            MainPicture.Image.Save(PercorsoEXE+"Note/"+NumeroImmagineAttuale+".tmp", ImageFormat.Png);
            SalvaThumb();
          }
    }

    void MostraTopBar_Option()
    {
      TopBar_Option.Image = Resources.TopBar_Option;
      TopBar_Option.Visible = true;
    }

    void NascondiTopBar_Option()
    {
      TopBar_Option.Visible = false;
      if(TopBar_Option.Image!=null)
      {
        TopBar_Option.Image.Dispose();
        TopBar_Option.Image = null;
      }
    }

    void TopBar_MouseDown(object sender, MouseEventArgs e)
    {
      // The left square, as wide as the bar is high, toggles the option bar and the right square
      // closes the form. For a 240 by 30 bar, x below 30 toggles and x above 210 closes.
      if(e.X < TopBar.Height)
      {
        if (TopBar_Option.Visible)
        {
          NascondiTopBar_Option();
        }
        else
        {
          MostraTopBar_Option();
        }
      }
      else if(e.X > TopBar.Width-TopBar.Height)
      {
        // Closing raises Form1_Closing, which saves the open page and the settings.
        this.Close();
      }
    }

    void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      SalvaImmagineTemporanea();
      SalvaImpostazioni();
    }

    void BottomBar_MouseDown(object sender, MouseEventArgs e)
    {
      byte IconaSelezionata;

        // While the about panel is shown, a tap on the bottom bar only closes it.
        if (InfoAbout.Visible)
        {
          NascondiAbout();
        }
        else
        {
          // Splits the bar into six equal slots. At a width of 240 each slot is 40 px, so x = 130
          // selects slot 3.
          IconaSelezionata = (byte)(e.X / (BottomBar.Width / 6));

          if (GrigliaInVista)
            BottomBar_AzioneBarraGriglia(IconaSelezionata);
          else
            BottomBar_AzioneBarraImmagine(IconaSelezionata);
        }
        MainPicture.Invalidate();
        BottomBar.Invalidate();

    }

    void BottomBar_AzioneBarraImmagine(byte IconaSelezionata)
    {
        switch (IconaSelezionata)
        {
          case 0:
            // At page 0 PaginaPrecedente reloads the same page.
            PaginaPrecedente();
            gomma = false;
            break;

          case 1:
            gomma = false;
            // Pressing the button of the open option bar again closes that bar.
            if (OpzioniDimensioneInVista)
              NascondiBottomBar_Option();
            else
              MostraBottomBar_Option_Dimensione();
            break;

          case 2:
            // The eraser button only flips the eraser; it leaves option bars as they are.
            if (gomma)
              gomma = false;
            else
              gomma = true;
            break;

          case 3:
            gomma = false;
            if (OpzioniColoreInVista)
              NascondiBottomBar_Option();
            else
              MostraBottomBar_Option_Colore();
            break;

          case 4:
            gomma = false;
            if (OpzioniStileInVista)
              NascondiBottomBar_Option();
            else
              MostraBottomBar_Option_Stile();
            break;

          case 5:
            gomma = false;
            // Past the last page PaginaSuccessiva appends a new page.
            PaginaSuccessiva();
            break;
        }
    }

    void BottomBar_AzioneBarraGriglia(byte IconaSelezionata)
    {
        byte pagine;
        switch (IconaSelezionata)
        {
          case 0:
            // shift is a byte, so 0 - 9 wraps to 247. That value is reset to 0, which keeps the
            // view on the first block.
            shift-=9;
            if(shift == 247) shift = 0;
            PreparaEDisegnaLaGriglia();
            break;

          case 1:
            NuovaPagina();
            break;

          case 2:
            // Pressing the button of the active mode again returns to open mode. DisegnaGriglia
            // then redraws the thumbnails with or without the mode button.
            if(Disegna==1)
              Disegna = 0;
            else
              Disegna = 1;

            DisegnaGriglia();
            break;

          case 3:
            if(Disegna==2)
              Disegna = 0;
            else
              Disegna = 2;

            DisegnaGriglia();
            break;

          case 4:
            if(Disegna==3)
              Disegna = 0;
            else
              Disegna = 3;

            DisegnaGriglia();
            break;

          case 5:
            // Clamped to the last block. With 10 pages there are 2 blocks, so moving from shift 9
            // to 18 gives 18/9+1 = 3 > 2 and shift returns to 9.
            shift+=9;
            pagine = (byte)(PagineTotali/9);
            if(PagineTotali%9 > 0) pagine++;
            if((shift/9)+1 > pagine)
            {
                shift = (byte)((pagine-1) * 9);
            }
            PreparaEDisegnaLaGriglia();
            break;
        }
    }

    void MostraBottomBar_Option_Dimensione()
    {
      OpzioniDimensioneInVista = true;
      OpzioniColoreInVista = false;
      OpzioniStileInVista = false;

        if (BottomBar_Option.Image != null)
        {
          BottomBar_Option.Image = null;
        }
        // The bar shows the stretched track; BottomBar_Option_Paint draws the knob over it.
        BottomBar_Option.Image = Resources.BarBrushSizeBackground;

        // The knob is used at full size at 192 dpi. Otherwise it is halved through a PNG round
        // trip and the imaging factory.
        if(base.CurrentAutoScaleDimensions.Width == 192f)
          ImmagineSlider = Resources.BarBrushSizeSlider; 
        else
          ImmagineSlider = RidimensionaDaArray(DaImmagineAdArray(Resources.BarBrushSizeSlider), Resources.BarBrushSizeSlider.Width/2, Resources.BarBrushSizeSlider.Height/2);

      BottomBar_Option.Visible = true;
    }



    void MostraBottomBar_Option_Colore()
    {
      OpzioniColoreInVista = true;
      OpzioniDimensioneInVista = false;
      OpzioniStileInVista = false;

        if (BottomBar_Option.Image != null)
        {
          BottomBar_Option.Image = null;
        }
        // The colour and style bars have no knob, so the slider bitmap is released.
        if(ImmagineSlider != null)
        {
          ImmagineSlider.Dispose();
          ImmagineSlider = null;
        }

      BottomBar_Option.Image = barColor;
      BottomBar_Option.Visible = true;
    }

    void MostraBottomBar_Option_Stile()
    {
      OpzioniStileInVista = true;
      OpzioniColoreInVista = false;
      OpzioniDimensioneInVista = false;

        if (BottomBar_Option.Image != null)
        {
          BottomBar_Option.Image = null;
        }
        if(ImmagineSlider != null)
        {
          ImmagineSlider.Dispose();
          ImmagineSlider = null;
        }

      BottomBar_Option.Image = barStyle;
      BottomBar_Option.Visible = true;
    }

    /// <summary>
    /// Clears all three flags, so the next tap on the option bar falls to the last else of
    /// BottomBar_Option_MouseDown, which reads the line-spacing slot. Visible is left unchanged, so
    /// the bar stays open with the size strip.
    /// </summary>
    void MostraBottomBar_Option_StileDimensione()
    {
      OpzioniStileInVista = false;
      OpzioniColoreInVista = false;
      OpzioniDimensioneInVista = false;

        if (BottomBar_Option.Image != null)
        {
          BottomBar_Option.Image = null;
        }

        BottomBar_Option.Image = Resources.BarStyleSize;
    }

    /// <summary>
    /// Hides the option bar, clears its flags and releases the knob bitmap.
    /// </summary>
    void NascondiBottomBar_Option()
    {
      OpzioniColoreInVista = false;
      OpzioniDimensioneInVista = false;
      OpzioniStileInVista = false;

      BottomBar_Option.Visible = false;

            if (BottomBar_Option.Image != null)
            {
              BottomBar_Option.Image = null;
            }

            if(ImmagineSlider != null)
            {
              ImmagineSlider.Dispose();
              ImmagineSlider = null;
            }

    }

    /// <summary>
    /// Rebuilds the pen from the brush colour and the width; it is called after either one changes.
    /// </summary>
    void AggiornaPenna()
    {
      if(Penna != null) Penna.Dispose();
      Penna = new Pen(PennaColore.Color, PennaDimensione);
    }

    void ImpostaColoreSelezionato()
    {


      // Values above 6 match no case and leave the previous brush in place.
      switch (ColoreSelezionato)
      {
        case 0:
          PennaColore = new SolidBrush(Color.Black);
          break;
        case 1:
          PennaColore = new SolidBrush(Color.Red);
          break;
        case 2:
          PennaColore = new SolidBrush(Color.Orange);
          break;
        case 3:
          PennaColore = new SolidBrush(Color.Green);
          break;
        case 4:
          PennaColore = new SolidBrush(Color.Cyan);
          break;
        case 5:
          PennaColore = new SolidBrush(Color.Blue);
          break;
        case 6:
          PennaColore = new SolidBrush(Color.Indigo);
          break;
      }

      AggiornaPenna();
    }

    public void ImpostaDimensionePenna()
    {

      // Maps the knob position to a width. With a bar width of 240, position 120 gives
      // 120*50/240+1 = 26 and position 0 gives 1.
      PennaDimensione = (byte)((PosizioneSlider*grandezze/BottomBar_Option.Width)+1);
      AggiornaPenna();
    }

    void BottomBar_Option_Paint(object sender, PaintEventArgs e)
    {

      // Only the size bar has painted content: the knob with the current width written in its
      // centre.
      if(OpzioniDimensioneInVista)
      {
          e.Graphics.DrawImage(ImmagineSlider, PosizioneSlider, 0);
          e.Graphics.DrawString(PennaDimensione.ToString(), FontScritta, PennelloScrittaSlider, new RectangleF(PosizioneSlider, 0, ImmagineSlider.Width, ImmagineSlider.Height), Centra);
      }
    }

    void BottomBar_Option_MouseMove(object sender, MouseEventArgs e)
    {
      if(e.Button == MouseButtons.None) return;                                                           //With a mouse, a move acts only while a button is down
      if(OpzioniDimensioneInVista)
      {
          // Centres the knob under the finger, then clamps it so it stays inside the bar.
          PosizioneSlider = (short)(e.X - (ImmagineSlider.Width / 2));
  
          if (PosizioneSlider < 0)
          {
            PosizioneSlider = 0;
          }
        
          if ((PosizioneSlider + ImmagineSlider.Width) > BottomBar_Option.Width)
          {
            PosizioneSlider = (short)((BottomBar_Option.Width) - (ImmagineSlider.Width));
          }
        
          BottomBar_Option.Invalidate();
          // The pen width changes live while dragging; the bottom bar is redrawn because it shows
          // the width too.
          ImpostaDimensionePenna();
          BottomBar.Invalidate();
      }

    }

    void BottomBar_Option_MouseDown(object sender, MouseEventArgs e)
    {
        if (OpzioniDimensioneInVista)
        {
          // A press on the size bar moves the knob the same way a drag does.
          BottomBar_Option_MouseMove(sender, e);
        }
        else if (OpzioniColoreInVista)
        {
          // Seven equal slots. With a bar width of 240, x = 100 gives 700/240 = 2, which is
          // orange.
          ColoreSelezionato = (byte)(e.X * 7 / BottomBar_Option.Width);
          ImpostaColoreSelezionato();
          NascondiBottomBar_Option();
        }
        else if (OpzioniStileInVista)
        {
          // Six equal slots. Styles 0 (blank) and 4 (three by three grid) need no line spacing, so
          // they are applied at once. The other styles first open the spacing strip.
          StileSelezionato = (byte)(e.X / (BottomBar_Option.Width / 6));

          if(StileSelezionato == 4 || StileSelezionato == 0)
          {
                        NascondiBottomBar_Option();
                        ImpostaStileDellaPagina();
          }
          else
          {
            MostraBottomBar_Option_StileDimensione();
          }

        }
        else
        {
          // Last step of the style choice: three slots for line spacing, then the style is
          // applied.
          GrandezzaStile = (byte)(e.X / (BottomBar_Option.Width / 3));
          NascondiBottomBar_Option();
          ImpostaStileDellaPagina();
        }

      BottomBar.Invalidate();

    }

    /// <summary>
    /// After a deletion, moves back one block if the shown block now lies past the last page. With
    /// 9 pages left and shift 9, 1 block remains while (9/9)+1 = 2, so shift becomes 0 and the grid
    /// is redrawn.
    /// </summary>
    void ControllaSeEUnaPaginaVuota()
    {
      byte pagine;

      pagine = (byte)(PagineTotali/9);
      if(PagineTotali%9 > 0) pagine++;

      if((shift/9)+1 > pagine)
      {
        shift = (byte)((pagine-1) * 9);
        PreparaEDisegnaLaGriglia();
      }
    
    }

    /// <summary>
    /// Applying a style clears the whole page, so strokes on the open page are lost. The page is
    /// marked modified so the new background gets saved.
    /// </summary>
    void ImpostaStileDellaPagina()
    {
      ImmagineModificata = true;

      // Spacing in pixels for choices 0, 1 and 2; the lower dpi uses half of each value.
      if(base.CurrentAutoScaleDimensions.Width == 192f)
      {
        switch (GrandezzaStile)
        {
          case 0:
            spazioTraLinee = 120;
            break;
          case 1:
            spazioTraLinee = 90;
            break;
          case 2:
            spazioTraLinee = 60;
            break;
        }
      }
      else
      {
        switch (GrandezzaStile)
        {
          case 0:
            spazioTraLinee = 60;
            break;
          case 1:
            spazioTraLinee = 45;
            break;
          case 2:
            spazioTraLinee = 30;
            break;
        }
      }

      // Each style starts from a blank page in the background colour.
      switch (StileSelezionato)
      {
        case 0:
          AggiungiPaginaBianca();
          break;
        case 1:
          AggiungiPaginaBianca();
          AggiungiLineeOrizzontali();
          break;
        case 2:
          AggiungiPaginaBianca();
          AggiungiLineeVerticali();
          break;
        case 3:
          AggiungiPaginaBianca();
          AggiungiLineeOrizzontali();
          AggiungiLineeVerticali();
          break;
        case 4:
          AggiungiPaginaBianca();
          AggiungiSchemaTris();
          break;
        case 5:
          AggiungiPaginaBianca();
          AggiungiCheckList();
          break;
      }
      MainPicture.Invalidate();
    }

    void AggiungiPaginaBianca()
    {
      Grafica.Clear(ColoreSfondo);
    }

    void AggiungiLineeOrizzontali()
    {
      // The loop adds the spacing before it draws, so the first line sits one spacing below the
      // top, not at 0.
      short y = 0;
        while (y < this.MainPicture.Height)
        {
          y += spazioTraLinee;
          this.Grafica.DrawLine(PennaPerLinee, margineLateraleLinee, y, this.MainPicture.Width - margineLateraleLinee, y);
        }
    }

    void AggiungiLineeVerticali()
    {
      short x = 0;
        while (x < this.MainPicture.Width)
        {
          x += spazioTraLinee;
          this.Grafica.DrawLine(PennaPerLinee, x, margineLateraleLinee, x, this.MainPicture.Height - margineLateraleLinee);
        }
    }

    void AggiungiSchemaTris()
    {
      // Lines at one third and two thirds of each side; at i = 3 they fall on the right and bottom
      // edges.
      short larghezza = (short)(MainPicture.Width/3);
      short altezza = (short)(MainPicture.Height/3);

      for(byte i = 1; i <=3 ;i++)
      {
        this.Grafica.DrawLine(PennaPerLinee, i*larghezza, margineLateraleLinee, i*larghezza, MainPicture.Height - margineLateraleLinee);
        this.Grafica.DrawLine(PennaPerLinee, margineLateraleLinee, i*altezza, MainPicture.Width - margineLateraleLinee, i*altezza);
      }
    }

    void AggiungiCheckList()
    {
      short y = 0;
      // The box is inset by 20% of the spacing. With spacing 60, the inset is 12 and the box side
      // is 60-24 = 36, drawn at (12, y+12).
      byte spazioInizioX = (byte)(spazioTraLinee*20/100);
      byte lato = (byte)(spazioTraLinee - (spazioInizioX*2));

        // Rows are drawn while a whole row still fits, and the line after the loop closes the last
        // row.
        while ((y + spazioTraLinee) < this.MainPicture.Height)
        {
          Grafica.DrawLine(PennaPerLinee, margineLateraleLinee, y, this.MainPicture.Width - margineLateraleLinee, y);
          Grafica.DrawRectangle(PennaPerLinee, spazioInizioX, y+spazioInizioX, lato, lato);
          y += spazioTraLinee;
        }
        Grafica.DrawLine(PennaPerLinee, margineLateraleLinee, y, this.MainPicture.Width - margineLateraleLinee, y);

    }

    /// <summary>
    /// Points the index at the last page so PaginaSuccessiva steps past the end and appends a page.
    /// Grid mode is reset to open, and the bar is switched to the note buttons.
    /// </summary>
    void NuovaPagina()
    {
      SalvaImmagineTemporanea();
      Disegna = 0;
      NumeroImmagineAttuale = (short)(PagineTotali-1);
      MostraGriglia(false);
      PaginaSuccessiva();
      GestisciPagine();
    }

    void MainPicture_MouseDown(object sender, MouseEventArgs e)
    {
      if(!GrigliaInVista)
      {
       // In note view a press only records where the stroke starts; drawing happens on move.
       startX = (short)e.X;
       startY = (short)e.Y; 
      }
      else
      {
       pox = (short)e.X;
       poy = (short)e.Y;
       // The page number is the block's shift plus the slot within the block.
       numeroPaginaDaSpostare = (byte)(shift + PaginaSelezionata(e.X/(MainPicture.Width/3),e.Y/(MainPicture.Height/3)));
        // Holding still on a page for the timer interval (200 ms) starts a page drag. Moving more
        // than 15 px in MouseMove cancels it first. An empty slot has no page to drag.
        TimerPerSpostamentoPagine.Enabled = numeroPaginaDaSpostare < PagineTotali;
      }
    }

    void MainPicture_MouseMove(object sender, MouseEventArgs e)
    {
      if(e.Button == MouseButtons.None) return;                                                           //With a mouse, a move acts only while a button is down
      if(!GrigliaInVista)                                                                                           //Se non ci sono griglie 
      {
       endX = (short)e.X;                                                                                            //Imposta l'ultimo punto di disegno nella coordinata X del form
       endY = (short)e.Y;                                                                                            //Imposta l'ultimo punto di disegno nella coordinata Y del form


       // The eraser paints a 20 px wide line plus a 20 px dot at the end, both in the background
       // colour.
       if(gomma)                                                                                                    //Se la gomma è impostata do uso della Gomma
       {
        using(System.Drawing.Pen PennaGomma = new System.Drawing.Pen(ColoreSfondo, 20))
          Grafica.DrawLine(PennaGomma, endX, endY, startX, startY);
        using(SolidBrush PennelloGomma = new SolidBrush(ColoreSfondo))
          Grafica.FillEllipse(PennelloGomma, endX-10, endY-10, 20, 20);
       }
       else if(PennaDimensione >= 5)                                                                                  //Se la matita ha una grandezza sufficiente allora disegna con la stessa penna + circonferenza                                      
       {
        int differenzaX;
        int differenzaY;

        differenzaX = Math.Abs(endX - startX);
        differenzaY = Math.Abs(endY - startY);

        // Skips the segment when both axes moved less than half the pen width. With a width of 10,
        // a move of (3,4) draws only the end dot.
        if(  !( (differenzaX < PennaDimensione/2) & (differenzaY < PennaDimensione/2))  )
        {
            Grafica.DrawLine(Penna, endX, endY, startX, startY);                                                             //Disegno il tratto
            // Fills dots at the segment midpoint to cover the gaps a wide pen line leaves at
            // joints. The two formulas differ by one pixel when the distance is odd.
            Grafica.FillEllipse(PennaColore, Math.Min(startX, endX)+(Math.Abs(endX-startX)/2)-PennaDimensione/2, Math.Min(startY, endY)+(Math.Abs(endY-startY)/2)-PennaDimensione/2, PennaDimensione, PennaDimensione);
            Grafica.FillEllipse(PennaColore, Math.Max(startX, endX)-(Math.Abs(endX-startX)/2)-PennaDimensione/2, Math.Max(startY, endY)-(Math.Abs(endY-startY)/2)-PennaDimensione/2, PennaDimensione, PennaDimensione);
        }

        // A round dot at every move end makes the stroke look continuous.
        Grafica.FillEllipse(PennaColore, endX-PennaDimensione/2, endY-PennaDimensione/2, PennaDimensione, PennaDimensione);

       }
       else                                                                                                        //Altrimenti disegna con la matita semplice
       {
        Grafica.DrawLine(Penna, startX, startY, endX, endY);                                                             //Disegno il tratto
       }

       // The next segment starts where this one ended.
       startX = endX;
       startY = endY;

       MainPicture.Invalidate();
       ImmagineModificata = true;
      }
      else
      {

        if (Math.Abs(pox-e.X) > 15 || Math.Abs(poy-e.Y) > 15)
        {
          // A move of more than 15 px stops the long-press timer, so a swipe never starts a drag.
          TimerPerSpostamentoPagine.Enabled = false;
        }

        if(PaginaDaSpostare)
        {
        
        // While dragging, the thumbnail follows the finger and MainPicture_Paint draws it.
        pox = (short)e.X;
        poy = (short)e.Y;
        MainPicture.Invalidate();

        }

      }
    }

    void MainPicture_MouseUp(object sender, MouseEventArgs e)
    {
      if(GrigliaInVista)
      {
        // Lifting before the 200 ms tick means no drag starts.
        TimerPerSpostamentoPagine.Enabled = false;
        if(!PaginaDaSpostare)
        {

          // The tap is accepted when both axes moved less than 15 px, so a swipe is no tap.
          if(Math.Abs(pox-e.X) < 15 && Math.Abs(poy-e.Y) < 15)
          {
            // An empty slot can leave the index past the last page; each case below checks it
            // against PagineTotali.
            NumeroImmagineAttuale = (short)(shift + PaginaSelezionata(e.X/(MainPicture.Width/3),e.Y/(MainPicture.Height/3)));
            
            switch(Disegna)
           {
          case 1:
             if(NumeroImmagineAttuale < PagineTotali)
             {
              // Copies the stored PNG file as it is, so the saved picture is the page as last
              // written to disk.
              SaveFileDialog SalvaImmagineFinale = new SaveFileDialog();
                SalvaImmagineFinale.Filter = "Immagine (*.png)|*.png";
              if(SalvaImmagineFinale.ShowDialog() == DialogResult.OK)
                File.Copy(PercorsoEXE+"Note/"+NumeroImmagineAttuale+".tmp", SalvaImmagineFinale.FileName);
              SalvaImmagineFinale.Dispose();
             }
             break;

            case 2:
            bool OperazioneEseguita = false;
              if(NumeroImmagineAttuale < PagineTotali)
              {
                Elimina(NumeroImmagineAttuale);

                // When the last page is gone a blank page is created and opened. NuovaPagina sets
                // the index to PagineTotali-1 = -1, and PaginaSuccessiva raises it to 0.
                if(PagineTotali < 1)
                {
                  NumeroImmagineAttuale = 0;
                  NuovaPagina();
                  OperazioneEseguita = true;
                }
                else
                {
                ControllaSeEUnaPaginaVuota();
                }
              }

              if(OperazioneEseguita == false)
              { 
                // Redraws the grid so the deleted thumbnail disappears and the later ones shift
                // into its slot.
                DisegnaGriglia();
              }

              BottomBar.Invalidate();

             break;

            case 3:
              if(NumeroImmagineAttuale < PagineTotali)
                InviaFile(NumeroImmagineAttuale);
              break;

            default:
              // Opens the tapped page for drawing, replacing both the image and its Graphics, and
              // switches to note view.
              if(NumeroImmagineAttuale < PagineTotali)
              {
                  if(MainPicture.Image != null)
                  { 
                    MainPicture.Image.Dispose();
                    MainPicture.Image = null;
                  }

                  if(Grafica != null)
                  {
                    Grafica.Dispose();
                    Grafica = null;
                  }

                  MainPicture.Image = new Bitmap(PercorsoEXE+"Note/"+NumeroImmagineAttuale+".tmp");
                  Grafica  = Graphics.FromImage(MainPicture.Image);
                  MostraGriglia(false);
              }
              break;
            }
            GestisciPagine();
          }
        }
        else
        {
          // Releasing after a drag drops the page on the slot under the finger.
          PaginaDaSpostare = false;
          if(immagineDaSpostare != null)
          {
              immagineDaSpostare.Dispose();
              immagineDaSpostare = null;
          }
            
          short PaginaDopo = (short)(shift + PaginaSelezionata(e.X/(MainPicture.Width/3),e.Y/(MainPicture.Height/3)));

          // PaginaDopo and numeroPaginaDaSpostare are page numbers: the block's shift plus the slot.
          if(PaginaDopo < numeroPaginaDaSpostare)
          {
                // Parks the moved page under "_" names so the shifting below never overwrites it.
                // Moving 5 to 2: 5 to 5_, 4 to 5, 3 to 4, 2 to 3, then 5_ to 2.
                File.Move(PercorsoEXE+"Note/"+numeroPaginaDaSpostare+".tmp", (PercorsoEXE+"Note/"+numeroPaginaDaSpostare)+"_.tmp");
                File.Move(PercorsoEXE+"Note/"+numeroPaginaDaSpostare+"_thumb.tmp", (PercorsoEXE+"Note/"+numeroPaginaDaSpostare)+"_thumb_.tmp");

              // Counts downward so each file moves into a name that is already free.
              for(short i = (short)(numeroPaginaDaSpostare-1); i >= PaginaDopo; i--)
              {
                File.Move(PercorsoEXE+"Note/"+i+".tmp", (PercorsoEXE+"Note/"+(i+1))+".tmp");
                File.Move(PercorsoEXE+"Note/"+i+"_thumb.tmp", (PercorsoEXE+"Note/"+(i+1))+"_thumb.tmp");

              }
                File.Move(PercorsoEXE+"Note/"+numeroPaginaDaSpostare+"_.tmp", (PercorsoEXE+"Note/"+PaginaDopo)+".tmp");
                File.Move(PercorsoEXE+"Note/"+numeroPaginaDaSpostare+"_thumb_.tmp", (PercorsoEXE+"Note/"+PaginaDopo)+"_thumb.tmp");
            
            DisegnaGriglia();

          }
          else if(PaginaDopo > numeroPaginaDaSpostare)
          {
                File.Move(PercorsoEXE+"Note/"+numeroPaginaDaSpostare+".tmp", (PercorsoEXE+"Note/"+numeroPaginaDaSpostare)+"_.tmp");
                File.Move(PercorsoEXE+"Note/"+numeroPaginaDaSpostare+"_thumb.tmp", (PercorsoEXE+"Note/"+numeroPaginaDaSpostare)+"_thumb_.tmp");
                
                // A drop on an empty slot past the end puts the page last.
                if(PaginaDopo >= PagineTotali)
                  PaginaDopo = (short)(PagineTotali-1);

              // Moving 2 to 5: 2 to 2_, 3 to 2, 4 to 3, 5 to 4, then 2_ to 5.
              for(short i = (short)(numeroPaginaDaSpostare+1); i <= PaginaDopo; i++)
              {
                File.Move(PercorsoEXE+"Note/"+i+".tmp", (PercorsoEXE+"Note/"+(i-1))+".tmp");
                File.Move(PercorsoEXE+"Note/"+i+"_thumb.tmp", (PercorsoEXE+"Note/"+(i-1))+"_thumb.tmp");
              }
                File.Move(PercorsoEXE+"Note/"+numeroPaginaDaSpostare+"_.tmp", (PercorsoEXE+"Note/"+PaginaDopo)+".tmp");
                File.Move(PercorsoEXE+"Note/"+numeroPaginaDaSpostare+"_thumb_.tmp", (PercorsoEXE+"Note/"+PaginaDopo)+"_thumb.tmp");

            DisegnaGriglia();
          }

        }
      }
    }

    /// <summary>
    /// Maps column x and row y to the slot y*3+x, so x = 1, y = 2 gives 7. Coordinates outside 0 to
    /// 2 return 255.
    /// </summary>
    byte PaginaSelezionata(int x, int y)
    {
      switch(x)
      {
        case 0:
          switch(y)
          {
            case 0:
              return 0;
            case 1:
              return 3;
            case 2:
              return 6;
          }
          break;
        case 1:
          switch(y)
          {
            case 0:
              return 1;
            case 1:
              return 4;
            case 2:
              return 7;
          }
          break;
        case 2:
          switch(y)
          {
            case 0:
              return 2;
            case 1:
              return 5;
            case 2:
              return 8;
          }

          break;
      }
      return 255;
    }

    void TopBar_Option_MouseDown(object sender, MouseEventArgs e)
    {
      // Three equal slots, measured on the option bar width: grid view, new page and about.
      switch(e.X / (BottomBar_Option.Width / 3))
      {
        case 0:
                NascondiAbout();
                PreparaEDisegnaLaGriglia();
                break;
        case 1:
                NascondiAbout();
                NuovaPagina();
                break;
        case 2:
                MostraAbout();
                break;
      }
      // Any tap closes the top option bar after its action.
      NascondiTopBar_Option();
    }

    void MostraAbout()
    {
      // Both option bars are closed so the about panel is the only overlay.
      NascondiTopBar_Option();
      NascondiBottomBar_Option();

      if(BottomBar.Image != null)
      {
        BottomBar.Image.Dispose();
        BottomBar.Image = null;
      }
      BottomBar.Image = Resources.BottomBar_About;
      InfoAbout.Visible = true;
    }


    void NascondiAbout()
    {
        InfoAbout.Visible = false;
      if(BottomBar.Image != null)
      {
        BottomBar.Image.Dispose();
        BottomBar.Image = null;
      }
        // Restores the bottom bar image that fits the current mode.
        if(GrigliaInVista)
          BottomBar.Image = Resources.BottomBar_Grid;
        else            
          BottomBar.Image = Resources.BottomBar_Note;
    }

    void PreparaEDisegnaLaGriglia()
    {
      // Has to run before MostraGriglia(true), because saving only happens in note view.
      SalvaImmagineTemporanea();
      ImmagineModificata = false;
      MostraGriglia(true);
      DisegnaGriglia();
      TopBar_Option_Nascondi();
      NascondiBottomBar_Option();
      GestisciPagine();
    }

    void MostraGriglia(bool Mostra)
    {
      GrigliaInVista = Mostra;
      // Disposes the current bar image without a null check, so a bar image must already be set;
      // the constructor sets one first.
      BottomBar.Image.Dispose();
      BottomBar.Image = null;

      if(Mostra)
        BottomBar.Image = Resources.BottomBar_Grid;
      else
        BottomBar.Image = Resources.BottomBar_Note;
    }

    /// <summary>
    /// Hides the top option bar and releases its image, exactly as NascondiTopBar_Option does.
    /// </summary>
    void TopBar_Option_Nascondi()
    {
      TopBar_Option.Visible = false;
      if(TopBar_Option.Image!=null)
      {
        TopBar_Option.Image.Dispose();
        TopBar_Option.Image = null;
      }
    }

    void DisegnaGriglia()
    {
      if(MainPicture.Image != null)
      {
        MainPicture.Image.Dispose();
        MainPicture.Image = null;
      }
      if(Grafica != null)
        Grafica.Dispose();

      // In grid view Grafica draws on the board background. Saving is skipped in grid view, so
      // this image is never written as a page.
      MainPicture.Image = Resources.SfondoSughero;
      Grafica = Graphics.FromImage(this.MainPicture.Image);

      Bitmap Puls = null;

      // The mode button is used at full size at 192 dpi and scaled to 24 by 24 otherwise.
      if (base.CurrentAutoScaleDimensions.Width == 192f)
      {   
      switch (Disegna)
      {
          case 1:
           Puls = Resources.PulsanteSave;
           break;

          case 2:
           Puls = Resources.PulsanteDel;
           break;

          case 3:
          Puls = Resources.PulsanteBlue;
            break;
      }
      }
      else
      {

      switch (Disegna)
      {
          case 1:
           Puls = RidimensionaDaArray(DaImmagineAdArray(Resources.PulsanteSave), 24, 24);
           break;

          case 2:
           Puls = RidimensionaDaArray(DaImmagineAdArray(Resources.PulsanteDel), 24, 24);
           break;

          case 3:
          Puls = RidimensionaDaArray(DaImmagineAdArray(Resources.PulsanteBlue), 24, 24);
            break;
      }

      }
      byte y;
      byte x;
      short yy;
      short xx;

      for(y = 0; y < 3; y++)
      {
        // Top of row y is y heights plus y+1 gaps. With Altezza 65 and Margine 15, row 1 starts at
        // 65+30 = 95.
        yy = (short)((Altezza*y)+Margine*(y+1));

        for(x = 0; x < 3; x++)
        {
          // Slots past the last page stay empty.
          if(PagineTotali > (y*3+x+shift))
          {
            xx = (short)((Larghezza*x)+Margine*(x+1));

            // The using block releases each thumbnail bitmap right after it is drawn.
            using(Bitmap Thumb = new Bitmap(PercorsoEXE+"Note/"+(y*3+x+shift)+"_thumb.tmp"))
              Grafica.DrawImage(Thumb, xx-1, yy-1);
            
            if(Disegna != 0)
            {
              // The mode button goes at the bottom-right corner of each thumbnail.
              Grafica.DrawImage(Puls, xx+Larghezza-DimensionePulsanti, yy+Altezza-DimensionePulsanti);
            }
          }
        }
      }
      if(Puls != null)
        Puls.Dispose();
    }

    void PaginaSuccessiva()
    {
      // Saves the open page first so its strokes are on disk before the image is replaced.
      SalvaImmagineTemporanea();

      NumeroImmagineAttuale++;

      // An index past the last page means a new page is appended.
      if(!(PagineTotali >= NumeroImmagineAttuale+1))
      {

        PagineTotali++;

        if(MainPicture.Image != null)
        { 
          MainPicture.Image.Dispose();
          MainPicture.Image = null;
        }

        if(Grafica != null)
        {
          Grafica.Dispose();
          Grafica = null;
        }

        // The new page gets the current style and is saved at once, so its two files exist for the
        // grid and for the count at start-up.
        MainPicture.Image = new Bitmap(MainPicture.Width, MainPicture.Height);
        Grafica  = Graphics.FromImage(MainPicture.Image);
        ImmagineModificata = true;
          ImpostaStileDellaPagina();
          SalvaImmagineTemporanea();
      }
      else
      {
        if(MainPicture.Image != null)
        { 
          MainPicture.Image.Dispose();
          MainPicture.Image = null;
        }

        if(Grafica != null)
        {
          Grafica.Dispose();
          Grafica = null;
        }

        // An existing page is reloaded from its file.
        MainPicture.Image = new Bitmap(PercorsoEXE+"Note/"+NumeroImmagineAttuale+".tmp");
        Grafica  = Graphics.FromImage(MainPicture.Image);
      }
      GestisciPagine();
    }

    void PaginaPrecedente()
    {
      SalvaImmagineTemporanea();


      NumeroImmagineAttuale--;

      // Stops at page 0, which is then simply reloaded.
      if(NumeroImmagineAttuale < 0)
        NumeroImmagineAttuale = 0;

        if(MainPicture.Image != null)
        { 
          MainPicture.Image.Dispose();
          MainPicture.Image = null;
        }

        if(Grafica != null)
        {
          Grafica.Dispose();
          Grafica = null;
        }

        MainPicture.Image = new Bitmap(PercorsoEXE+"Note/"+NumeroImmagineAttuale+".tmp");

        Grafica  = Graphics.FromImage(MainPicture.Image);

      GestisciPagine();
    }

      /// <summary>
      /// Encodes an image as PNG bytes, the input RidimensionaDaArray expects.
      /// </summary>
      public byte[] DaImmagineAdArray(Image imageIn)
      {
        MemoryStream ms = new MemoryStream();
        imageIn.Save(ms, ImageFormat.Png);
        byte[] buffer = ms.ToArray();
        ms.Dispose();
        return buffer;
      }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
          this.InfoAbout = new System.Windows.Forms.Panel();
          this.label3 = new System.Windows.Forms.Label();
          this.label4 = new System.Windows.Forms.Label();
          this.label1 = new System.Windows.Forms.Label();
          this.label2 = new System.Windows.Forms.Label();
          this.Autore = new System.Windows.Forms.Label();
          this.IconaCYVERA = new System.Windows.Forms.PictureBox();
          this.LabelAutore = new System.Windows.Forms.Label();
          this.VersioneApplicazione = new System.Windows.Forms.Label();
          this.TitoloApplicazione = new System.Windows.Forms.Label();
          this.TimerPerSpostamentoPagine = new System.Windows.Forms.Timer();
          this.BottomBar_Option = new System.Windows.Forms.PictureBox();
          this.TopBar_Option = new System.Windows.Forms.PictureBox();
          this.MainPicture = new System.Windows.Forms.PictureBox();
          this.TopBar = new System.Windows.Forms.PictureBox();
          this.BottomBar = new System.Windows.Forms.PictureBox();
          this.InfoAbout.SuspendLayout();
          this.SuspendLayout();
          // 
          // InfoAbout
          // 
          this.InfoAbout.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(235)), ((System.Byte)(235)), ((System.Byte)(235)));
          this.InfoAbout.Controls.Add(this.label3);
          this.InfoAbout.Controls.Add(this.label4);
          this.InfoAbout.Controls.Add(this.label1);
          this.InfoAbout.Controls.Add(this.label2);
          this.InfoAbout.Controls.Add(this.Autore);
          this.InfoAbout.Controls.Add(this.IconaCYVERA);
          this.InfoAbout.Controls.Add(this.LabelAutore);
          this.InfoAbout.Controls.Add(this.VersioneApplicazione);
          this.InfoAbout.Controls.Add(this.TitoloApplicazione);
          this.InfoAbout.Dock = System.Windows.Forms.DockStyle.Fill;
          this.InfoAbout.Location = new System.Drawing.Point(0, 30);
          this.InfoAbout.Name = "InfoAbout";
          this.InfoAbout.Size = new System.Drawing.Size(240, 255);
          this.InfoAbout.Visible = false;
          // 
          // label3
          // 
          this.label3.Location = new System.Drawing.Point(130, 114);
          this.label3.Name = "label3";
          this.label3.Size = new System.Drawing.Size(107, 20);
          this.label3.Text = "Token by Sample Artist";
          this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // label4
          // 
          this.label4.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.label4.Location = new System.Drawing.Point(3, 114);
          this.label4.Name = "label4";
          this.label4.Size = new System.Drawing.Size(107, 20);
          this.label4.Text = "Icons based on:";
          // 
          // label1
          // 
          this.label1.Location = new System.Drawing.Point(99, 87);
          this.label1.Name = "label1";
          this.label1.Size = new System.Drawing.Size(138, 20);
          this.label1.Text = "www.tordavo.example";
          this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // label2
          // 
          this.label2.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.label2.Location = new System.Drawing.Point(3, 87);
          this.label2.Name = "label2";
          this.label2.Size = new System.Drawing.Size(97, 20);
          this.label2.Text = "Web Site:";
          // 
          // Autore
          // 
          this.Autore.Location = new System.Drawing.Point(120, 67);
          this.Autore.Name = "Autore";
          this.Autore.Size = new System.Drawing.Size(117, 20);
          this.Autore.Text = "TordaVo";
          this.Autore.TextAlign = System.Drawing.ContentAlignment.TopRight;
          // 
          // IconaCYVERA
          // 
          this.IconaCYVERA.Image = ((System.Drawing.Image)(resources.GetObject("IconaCYVERA.Image")));
          this.IconaCYVERA.Location = new System.Drawing.Point(7, 7);
          this.IconaCYVERA.Name = "IconaCYVERA";
          this.IconaCYVERA.Size = new System.Drawing.Size(45, 45);
          this.IconaCYVERA.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
          // 
          // LabelAutore
          // 
          this.LabelAutore.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.LabelAutore.Location = new System.Drawing.Point(3, 67);
          this.LabelAutore.Name = "LabelAutore";
          this.LabelAutore.Size = new System.Drawing.Size(117, 20);
          this.LabelAutore.Text = "Author:";
          // 
          // VersioneApplicazione
          // 
          this.VersioneApplicazione.Location = new System.Drawing.Point(58, 32);
          this.VersioneApplicazione.Name = "VersioneApplicazione";
          this.VersioneApplicazione.Size = new System.Drawing.Size(176, 20);
          this.VersioneApplicazione.Text = "2.5.1.0";
          this.VersioneApplicazione.TextAlign = System.Drawing.ContentAlignment.TopCenter;
          // 
          // TitoloApplicazione
          // 
          this.TitoloApplicazione.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
          this.TitoloApplicazione.Location = new System.Drawing.Point(58, 7);
          this.TitoloApplicazione.Name = "TitoloApplicazione";
          this.TitoloApplicazione.Size = new System.Drawing.Size(176, 20);
          this.TitoloApplicazione.Text = "myNote";
          this.TitoloApplicazione.TextAlign = System.Drawing.ContentAlignment.TopCenter;
          // 
          // TimerPerSpostamentoPagine
          // 
          this.TimerPerSpostamentoPagine.Interval = 200;
          this.TimerPerSpostamentoPagine.Tick += new System.EventHandler(TimerPerSpostamentoPagine_Tick);
          // 
          // BottomBar_Option
          // 
          this.BottomBar_Option.Dock = System.Windows.Forms.DockStyle.Bottom;
          this.BottomBar_Option.Location = new System.Drawing.Point(0, 250);
          this.BottomBar_Option.Name = "BottomBar_Option";
          this.BottomBar_Option.Size = new System.Drawing.Size(240, 35);
          this.BottomBar_Option.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
          this.BottomBar_Option.Visible = false;
          this.BottomBar_Option.MouseMove += new System.Windows.Forms.MouseEventHandler(BottomBar_Option_MouseMove);
          this.BottomBar_Option.MouseDown += new System.Windows.Forms.MouseEventHandler(BottomBar_Option_MouseDown);
          this.BottomBar_Option.Paint += new System.Windows.Forms.PaintEventHandler(BottomBar_Option_Paint);
          // 
          // TopBar_Option
          // 
          this.TopBar_Option.Dock = System.Windows.Forms.DockStyle.Top;
          this.TopBar_Option.Location = new System.Drawing.Point(0, 30);
          this.TopBar_Option.Name = "TopBar_Option";
          this.TopBar_Option.Size = new System.Drawing.Size(240, 35);
          this.TopBar_Option.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
          this.TopBar_Option.Visible = false;
          this.TopBar_Option.MouseDown += new System.Windows.Forms.MouseEventHandler(TopBar_Option_MouseDown);
          // 
          // MainPicture
          // 
          this.MainPicture.Dock = System.Windows.Forms.DockStyle.Fill;
          this.MainPicture.Location = new System.Drawing.Point(0, 30);
          this.MainPicture.Name = "MainPicture";
          this.MainPicture.Size = new System.Drawing.Size(240, 255);
          this.MainPicture.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MainPicture_MouseMove);
          this.MainPicture.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MainPicture_MouseDown);
          this.MainPicture.Paint += new System.Windows.Forms.PaintEventHandler(this.MainPicture_Paint);
          this.MainPicture.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MainPicture_MouseUp);
          // 
          // TopBar
          // 
          this.TopBar.Dock = System.Windows.Forms.DockStyle.Top;
          this.TopBar.Location = new System.Drawing.Point(0, 0);
          this.TopBar.Name = "TopBar";
          this.TopBar.Size = new System.Drawing.Size(240, 30);
          this.TopBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
          this.TopBar.MouseDown += new System.Windows.Forms.MouseEventHandler(TopBar_MouseDown);
          this.TopBar.Paint += new System.Windows.Forms.PaintEventHandler(TopBar_Paint);
          // 
          // BottomBar
          // 
          this.BottomBar.Dock = System.Windows.Forms.DockStyle.Bottom;
          this.BottomBar.Location = new System.Drawing.Point(0, 285);
          this.BottomBar.Name = "BottomBar";
          this.BottomBar.Size = new System.Drawing.Size(240, 35);
          this.BottomBar.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
          this.BottomBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BottomBar_MouseDown);
          this.BottomBar.Paint += new System.Windows.Forms.PaintEventHandler(BottomBar_Paint);
          // 
          // Form1
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
          this.AutoScroll = true;
          this.ClientSize = new System.Drawing.Size(240, 320);
          this.Controls.Add(this.BottomBar_Option);
          this.Controls.Add(this.TopBar_Option);
          this.Controls.Add(this.InfoAbout);
          this.Controls.Add(this.MainPicture);
          this.Controls.Add(this.TopBar);
          this.Controls.Add(this.BottomBar);
          this.KeyPreview = true;
          this.Location = new System.Drawing.Point(0, 0);
          this.Name = "Form1";
          this.Text = "MyNote";
          this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
          this.Closing += new System.ComponentModel.CancelEventHandler(Form1_Closing); 
          this.InfoAbout.ResumeLayout(false);
          this.ResumeLayout(false);
        }
    #endregion

      /// <summary>
      /// Decodes the buffer with the imaging factory, asks it for a thumbnail of the given size and
      /// draws that onto the device context of a new Bitmap. The device context is released before
      /// the Graphics is disposed. The caller owns the returned bitmap.
      /// </summary>
      public static Bitmap RidimensionaDaArray(byte[] buff, int width, int height)
      {
        IImagingFactory imgfactory = new ImagingFactory();
        IImage ImmagineCaricata;
        IImage Immagine;
        Rectangle recDest = new Rectangle(0, 0, width, height);
        Bitmap bitmap = new Bitmap(width, height);
        Graphics graphics = Graphics.FromImage(bitmap);
        IntPtr HDC = graphics.GetHdc();

        unsafe
        {
          imgfactory.CreateImageFromBuffer(buff, buff.Length, BufferDisposalFlag.BufferDisposalFlagNone, out ImmagineCaricata);
          ImmagineCaricata.GetThumbnail((uint)width, (uint)height, out Immagine);
          Immagine.Draw(HDC, ref recDest, (IntPtr)0);
          graphics.ReleaseHdc(HDC);
          graphics.Dispose();
          graphics = null;
        }
        return bitmap;
      }

      /// <summary>
      /// Same as RidimensionaDaArray, but it reads the image straight from a file path.
      /// </summary>
      public static Bitmap RidimensionaDaFile(string path, int width, int height)
      {
        IImagingFactory imgfactory = new ImagingFactory();
        IImage ImmagineCaricata;
        IImage Immagine;
        Rectangle recDest = new Rectangle(0, 0, width, height);
        Bitmap bitmap = new Bitmap(width, height);
        Graphics graphics = Graphics.FromImage(bitmap);
        IntPtr HDC = graphics.GetHdc();

        unsafe
        {
          imgfactory.CreateImageFromFile(path, out ImmagineCaricata);
          ImmagineCaricata.GetThumbnail((uint)width, (uint)height, out Immagine);
          Immagine.Draw(HDC, ref recDest, (IntPtr)0);
          graphics.ReleaseHdc(HDC);
          graphics.Dispose();
          graphics = null;
        }
        return bitmap;
      }

    bool CaricaLeNoteGiaPresenti()
    {
      DirectoryInfo Cartella = new DirectoryInfo(PercorsoEXE+"Note/");
      // The pattern matches both page and thumbnail files, so each page counts twice, which is why
      // the count is halved.
      FileInfo[] Files = Cartella.GetFiles("*.tmp");

      if(Files.Length > 0)
      { 
        PagineTotali = (short)(Files.Length/2);
        this.PreparaEDisegnaLaGriglia();
        return true;
      }
      else return false;

    }

    /// <summary>
    /// Builds the thumbnail at grid size: the scaled shadow frame, with the page scaled inside it.
    /// At the lower dpi a 60 by 65 thumbnail holds a 58 by 61 page drawn at (1,1).
    /// </summary>
    void SalvaThumb()
    {
      Bitmap Immagine = new Bitmap(Larghezza, Altezza);
      Graphics thumbnailGraph  = Graphics.FromImage(Immagine);

      using(Bitmap Bordo = RidimensionaDaArray(DaImmagineAdArray(Resources.BordoConOmbra), Larghezza, Altezza))
        thumbnailGraph.DrawImage(Bordo, 0, 0);
      // Reads the page back from disk, so the page file has to be saved before this call.
      using(Bitmap Pagina = RidimensionaDaFile(PercorsoEXE + "Note/" + NumeroImmagineAttuale + ".tmp", Larghezza - PixelPerBordox, Altezza - PixelPerBordoy))
        thumbnailGraph.DrawImage(Pagina, 1, 1);

      thumbnailGraph.Dispose();
      Immagine.Save(PercorsoEXE+"Note/"+NumeroImmagineAttuale+"_thumb.tmp", System.Drawing.Imaging.ImageFormat.Png);   
      Immagine.Dispose();

      thumbnailGraph = null;
      Immagine = null;
      }


    /// <summary>
    /// Deletes the page and moves each later one down a number, then does the same for the
    /// thumbnails. With 5 pages, deleting 1 moves 2 to 1, 3 to 2 and 4 to 3.
    /// </summary>
    void Elimina(short PaginaCorrente)
    {
      File.Delete(PercorsoEXE+"Note/"+(PaginaCorrente)+".tmp");
      for(byte i = (byte)(PaginaCorrente+1); i < PagineTotali; i++)
        {
        File.Move(PercorsoEXE+"Note/"+(i)+".tmp", PercorsoEXE+"Note/"+(i-1)+".tmp");
        }

      File.Delete(PercorsoEXE+"Note/"+(PaginaCorrente)+"_thumb.tmp");
      for(byte i = (byte)(PaginaCorrente+1); i < PagineTotali; i++)
        {
        File.Move(PercorsoEXE+"Note/"+(i)+"_thumb.tmp", PercorsoEXE+"Note/"+(i-1)+"_thumb.tmp");
        }
      PagineTotali--;
    }

    /// <summary>
    /// Crea in memoria un'immagine della pagina da spostare quando il timer scade[200 millisecondi]
    /// </summary>
    void TimerPerSpostamentoPagine_Tick(object sender, EventArgs e)
    {
      // The long press completed, so the drag starts with the dragged page's thumbnail.
      PaginaDaSpostare = true;
        if (immagineDaSpostare != null)
        {
          immagineDaSpostare.Dispose();
          immagineDaSpostare = null;
        }
        immagineDaSpostare = new Bitmap(PercorsoEXE + "Note/" + numeroPaginaDaSpostare + "_thumb.tmp");
        // Turning the timer off makes it fire once per press.
        TimerPerSpostamentoPagine.Enabled = false;
        MainPicture.Invalidate();
    }

    void MainPicture_Paint(object sender, PaintEventArgs e)
    {
      // During a drag the thumbnail is drawn centred on the finger. In eraser mode a ring shows
      // the 20 px eraser at the last point.
      if(PaginaDaSpostare)
        e.Graphics.DrawImage(immagineDaSpostare, pox-(immagineDaSpostare.Width/2), poy-(immagineDaSpostare.Height/2));
      else
        if(gomma)
         e.Graphics.DrawEllipse(PennaPerLinee, endX-10, endY-10, 20, 20);
    }

    void InviaFile(short file)
    {

        // Uses a one-based name with a .jpg extension, so the copy is never counted among the .tmp
        // page files.
        string FileDaInviare = PercorsoEXE + "Note/Note " + (file + 1) + ".jpg";
        using(Bitmap _Immagine = new Bitmap(PercorsoEXE + "Note/" + file + ".tmp"))
          _Immagine.Save(FileDaInviare, System.Drawing.Imaging.ImageFormat.Jpeg);

        // Starts the program at the path shown with the JPEG as its argument, waits for it to
        // exit, then deletes the copy.
        Process _Beam = Process.Start("\\windows\\beam.exe", FileDaInviare);

        _Beam.WaitForExit();
        File.Delete(FileDaInviare);
        // Brings the form back maximised after the other program closes.
        this.WindowState = FormWindowState.Maximized;
        this.Show();
    }

    void TopBar_Paint(object sender, PaintEventArgs e)
    {
          // The title goes on the upper half of the bar and the page status on the lower half.
          e.Graphics.DrawString("MyNote 2.5", FontTitolo, PennelloTitolo, new RectangleF(0, 0, TopBar.Width, TopBar.Height/2), sf);
          e.Graphics.DrawString(StatoPagine, FontTitolo, PennelloTitolo, new RectangleF(0, TopBar.Height/2, TopBar.Width, TopBar.Height/2), sf);
    }



    void BottomBar_Paint(object sender, PaintEventArgs e)
    {

        // The colour strip has seven cells while the button bar has six slots.
        byte SezioniOpzioni = (byte)(BottomBar.Width / 7);
        byte SezioniPulsanti = (byte)(BottomBar.Width / 6);

        if(!InfoAbout.Visible)
        {
            if(GrigliaInVista)
            {
            // Shades the left arrow on the first block.
            if(shift == 0)
              {
              e.Graphics.DrawImage(ombraPulsanti, new Rectangle(0, 0, SezioniPulsanti, BottomBar.Height), new Rectangle(0, 0, SezioniPulsanti, BottomBar.Height), GraphicsUnit.Pixel);
            }
            // The right-arrow button is shaded with the ombraPulsanti overlay when no further block
            // follows. The last block is (PagineTotali-1)/9: with 18 pages and shift 9, 17/9 = 1 is
            // not greater than 1, so it is shaded.
            if(!((PagineTotali-1)/9 > shift/9))
            {
              e.Graphics.DrawImage(ombraPulsanti, new Rectangle(SezioniPulsanti*5, 0, SezioniPulsanti, BottomBar.Height), new Rectangle(SezioniPulsanti*5, 0, SezioniPulsanti, BottomBar.Height), GraphicsUnit.Pixel);
            }
            }
            else
            { 
              // Centres a colour cell in its button slot. At a width of 240, the cell is 34 and
              // the slot is 40, so the offset is 3.
              byte ordinamento = (byte)((SezioniPulsanti-SezioniOpzioni)/2);
              // Copies the cell of the selected style from the style strip over button slot 4.
              e.Graphics.DrawImage(barStyle, SezioniPulsanti*4, 0, new Rectangle(StileSelezionato*SezioniPulsanti, 0, SezioniPulsanti, BottomBar.Height), GraphicsUnit.Pixel);
              e.Graphics.DrawImage(barColor, SezioniPulsanti*3+(ordinamento), 0, new Rectangle(ColoreSelezionato*SezioniOpzioni, 0, SezioniOpzioni, BottomBar.Height), GraphicsUnit.Pixel);
              // Writes the pen width inside button slot 1.
              e.Graphics.DrawString(PennaDimensione.ToString(), FontDime, PennelloTitolo, SezioniPulsanti+(SezioniPulsanti/2)+(SezioniPulsanti/4), BottomBar.Height/2-(BottomBar.Height/4) , Centra);
              // Shades the previous-page arrow on page 0.
              if(NumeroImmagineAttuale == 0)
              {
              e.Graphics.DrawImage(ombraPulsanti, new Rectangle(0, 0, SezioniPulsanti, BottomBar.Height), new Rectangle(0, 0, SezioniPulsanti, BottomBar.Height), GraphicsUnit.Pixel);
            }
            }
        }
    }

  }
}
