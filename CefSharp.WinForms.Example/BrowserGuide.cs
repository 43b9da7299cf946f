/*
 * Creates two fixed version folders when the guide is constructed, and passes web links that name
 * a file to the system shell. A private helper picks a save location, falling back to the desktop.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace CefSharp.WinForms.Example
{
    public class BrowserGuide
    {
        public BrowserGuide()
        {
            DirectoryInfo versaoGestor = new DirectoryInfo("C:\\veltarex\\versao\\gestor");
            DirectoryInfo versaoUnique = new DirectoryInfo("C:\\veltarex\\versao\\unique");
            if (!versaoGestor.Exists)
                versaoGestor.Create();
            if (!versaoUnique.Exists)
                versaoUnique.Create();
        }
        public void download(String endereco)
        {
            String nomeArquivo = endereco.Substring(endereco.LastIndexOf('/') + 1);
            if (!nomeArquivo.Contains('.'))
                return;
            Uri uri;
            if (!Uri.TryCreate(endereco, UriKind.Absolute, out uri))
                return;
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
                return;
            // Quotes the URI so explorer receives it as a single argument.
            Process.Start("explorer", "\"" + uri.AbsoluteUri + "\"");
        }
        private String selecionarArquivo(String nomeArquivo)
        {
            String localSalvar = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), nomeArquivo);
            SaveFileDialog sv = new SaveFileDialog();
            sv.CheckFileExists = false;
            sv.CheckPathExists = true;
            sv.FileName = nomeArquivo;
            sv.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            // If the dialog is cancelled, the desktop path built above is returned unchanged.
            if (sv.ShowDialog() == DialogResult.OK)
            {
                localSalvar = sv.FileName;
            }
            return localSalvar;
        }
    }
}
