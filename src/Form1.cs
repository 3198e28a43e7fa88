/*
 * Provides a small control panel for a signing tool installed under Program Files (x86)\FAvanzada.
 * It reports whether a Windows service and the signing program are both running, starts whichever
 * one is missing, toggles an all-users startup shortcut, and can uninstall everything. On load the
 * folder paths are resolved into static fields, then checkInicio reads the service and process
 * state into two static flags that drive the status label and the start button. Slow work runs on
 * two BackgroundWorkers: bw waits for the service after a hidden cmd issues net start, and bwD
 * tears the installation down, reporting stage numbers that the UI thread turns into messages.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;

namespace ConfiguracionFA
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Shown in the window title as "Firmador RES - v 1.0", replacing the designer's title
        /// text.
        /// </summary>
        private static string VERSION = "1.0";

        /// <summary>
        /// Compared with == against each ServiceController.ServiceName, so the match is exact and
        /// case-sensitive.
        /// </summary>
        private static string NOMBRE_SERVICIO = "ZentevioFirmaEATest3";
                                               
        /// <summary>
        /// Besides the file name, this drives two derived names: "FirmaElectronicaV2" for process
        /// lookup and "FirmaElectronicaV2.lnk" for the startup shortcut.
        /// </summary>
        private static string APP_FIRMA = "FirmaElectronicaV2.exe";

        private static string APP_SERVICIO = "FEATest.exe";


        /// <summary>
        /// These paths stay empty until getRutas fills them, and every path is built by plain
        /// concatenation, so each one ends with a backslash.
        /// </summary>
        private static string RUTA_INSTALACION = "";

        private static string RUTA_INICIO = "";

        private static string RUTA_MENU_INICIO = "";

        private static string RUTA_APLICACION = "";



        /// <summary>
        /// Both flags are set by servicio and appFirma, read by checkInicio and btnAppFirma_Click,
        /// and start out false.
        /// </summary>
        private static bool servicioActivo = false;

        private static bool appActiva = false;      
       

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            this.Text = "Firmador RES - v " + VERSION;

            // getRutas must run first; with the paths still empty, the File.Exists checks would
            // look for bare file names in the current directory.
            getRutas();

            checkInicio();
        }



        private void checkInicio()
        {

            lblError.Text = "";
            lblAppFirma.Text = "";

            // When the files are missing, neither state check runs, so the two flags keep their
            // previous values (false on first load) and the label shows "Firma no disponible".
            if (appInstalada())
            {
                servicio();
                appFirma();               
            }          

            // The status is ready only when both the service and the program run; either one
            // missing re-enables the button so the user can start it.
            if (!servicioActivo || !appActiva)
            {
                lblAppFirma.Text = "Firma no disponible";
                lblAppFirma.ForeColor = System.Drawing.Color.Red;
                btnAppFirma.Enabled = true;

            }
            else if (servicioActivo && appActiva)
            {
                lblAppFirma.Text = "Listo para firmar";
                lblAppFirma.ForeColor = System.Drawing.Color.MediumSeaGreen;
                btnAppFirma.Enabled = false;
            }          

        }



        private bool appInstalada()
        {
            lblError.Text = "";

            bool control = false;

            try
            {
                // Both executables must exist; if either is absent the method returns false and
                // leaves the message in lblError.
                if (!File.Exists(RUTA_INSTALACION + APP_FIRMA) ||
                    !File.Exists(RUTA_INSTALACION + APP_SERVICIO))
                {
                    lblError.Text = "La aplicación no está instalada." + Environment.NewLine + "Descárguela e instálela nuevamente";
                }
                else
                {
                    control = true;
                }
            }
            catch (Exception)
            {
                lblError.Text = "No se pudo verificar aplicación" + Environment.NewLine + "Descárguela e instálela nuevamente";
                lblError.ForeColor = System.Drawing.Color.Red;
                btnAppFirma.Enabled = false;
            }
            return control;
        }



        private void servicio()
        {
            servicioActivo = false;

            // GetServices returns a fresh snapshot, so Status here is the state at the moment of
            // the call; a missing service leaves the flag false.
            ServiceController service = ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == NOMBRE_SERVICIO);
            if (service != null)
            {
                if (service.Status.Equals(ServiceControllerStatus.Running)) {
                    servicioActivo = true;
                }
            }
        }



        private void appFirma()
        {
            appActiva = false;

            // GetProcessesByName expects the name without ".exe", so the lookup uses
            // "FirmaElectronicaV2".
            Process[] pname = Process.GetProcessesByName(APP_FIRMA.Replace(".exe", ""));

            int id = 0;
            // After the loop, id holds the Id of the last match, so any running instance makes it
            // nonzero and sets appActiva.
            foreach (Process app in pname)
            {
                id = app.Id;
            }

            if (id > 0)
            {
                appActiva = true;
            }


            // inicio automático
            if (File.Exists(RUTA_INICIO + APP_FIRMA.Replace(".exe", ".lnk")))
            {
                // Assigning Checked raises CheckedChanged only when the value changes. When the
                // shortcut is absent and the box was checked, the change to false runs iniciaOff,
                // which finds no shortcut to move and does nothing.
                chkInicioAuto.Checked = true;                
            }
            else
            {
                chkInicioAuto.Checked = false;
            }


        }



        private void getRutas()
        {
            // For example, on 64-bit Windows this typically gives "C:\Program Files
            // (x86)\FAvanzada\".
            RUTA_INSTALACION = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\FAvanzada\\";

            // CommonStartup and CommonStartMenu are the all-users folders, so the shortcut applies
            // to every account on the machine.
            RUTA_INICIO = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartup) + "\\";
           
            RUTA_APLICACION = Directory.GetCurrentDirectory() + "\\";

            RUTA_MENU_INICIO = Environment.GetFolderPath(Environment.SpecialFolder.CommonStartMenu) + "\\";
        }



        private void btnAppFirma_Click(object sender, EventArgs e)
        {
            // Each click takes a single step. If the service is down it is started, and the
            // program is started only on a later click once the service runs. If both run, the
            // button is disabled.
            if (!servicioActivo)
            {                         
                iniciaServicio();
            }
            else
            {
                if (!appActiva)
                {
                    iniciaApp();
                }
            }
            // When the service is being started, this refresh runs before the worker finishes, so
            // it can still show the service as down; bw_RunWorkerCompleted refreshes the display
            // again afterwards.
            checkInicio();
        }



        private void iniciaApp()
        {
            lblError.Text = "";

            try
            {
                // If the executable is missing, nothing happens and no message is shown.
                if (File.Exists(RUTA_INSTALACION + APP_FIRMA))
                {
                    System.Diagnostics.Process.Start(RUTA_INSTALACION + APP_FIRMA);
                    checkInicio();
                }
            }
            catch (Exception)
            {
                error("Ocurrió un error al intentar ejecutar la aplicación." + Environment.NewLine + "Inténtelo nuevamente");
            }
        }



        private void error(string msgError) { 
            // Leaves the text red until another path changes the color; the uninstall handler sets
            // blue for its progress messages.
            lblError.Text = msgError;
            lblError.ForeColor = Color.Red;
        }



        private void btnCerrar_Click(object sender, EventArgs e)
        {
            // Closing the main form ends the Application.Run loop in Program.Main and so ends the
            // program.
            Form.ActiveForm.Close();
        }



        private void iniciaServicio() {
           
            try
            {
                List<string> comandos = new List<string>();
                // Runs through setComandos, which returns without waiting for cmd to finish. The
                // bw worker then polls until the service reports Running.
                comandos.Add("net start " + NOMBRE_SERVICIO);
                setComandos(comandos);
                // If a previous wait is still running, no second one starts, and that earlier
                // worker's completion refreshes the status.
                if (!bw.IsBusy)
                {
                    bw.RunWorkerAsync();
                }
            }
            catch (Exception)
            {                
                error("No se pudo iniciar servicio");
            }
        }



        private bool setComandos(List<string> comandos) {
            bool control = false;
            try
            {
                Process Proceso = new Process();
                Proceso.EnableRaisingEvents = false;
                Proceso.StartInfo.FileName = "cmd";
                // With stdin redirected, the commands are typed into a hidden cmd one line at a
                // time. Closing stdin gives cmd end of input, so it exits after running them.
                Proceso.StartInfo.RedirectStandardInput = true;
                Proceso.StartInfo.RedirectStandardOutput = true;
                Proceso.StartInfo.CreateNoWindow = true;
                Proceso.StartInfo.UseShellExecute = false;
                Proceso.Start();
                foreach (string c in comandos)
                {
                    Proceso.StandardInput.WriteLine(c);
                }

                Proceso.StandardInput.Flush();
                Proceso.StandardInput.Close();

                // Close releases this object's handle to the process without waiting for it or
                // stopping it.
                Proceso.Close();
            }
            catch (Exception)
            {
            }
            return control;
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            ServiceController sc = null;

            bool control = false;

            int intentos = 0;

            // The service list is fetched again on every pass so that Status reflects the current
            // state rather than a value read earlier. Each pass waits 500 ms between checks. The
            // loop also ends when the service is not installed, or after 60 passes (30 seconds)
            // when it has not started.
            do
            {
                sc = ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == NOMBRE_SERVICIO);
                Thread.Sleep(500);
                if (sc != null)
                {
                    if (sc.Status.Equals(ServiceControllerStatus.Running))
                        control = true;
                }
            } while (!control && sc != null && ++intentos < 60);
            worker.ReportProgress(100);
        }


        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after the polling loop returns. The loop may have ended without
            // the service running, so checkInicio reads its state again as it redraws the labels.
            checkInicio();
        }


       

        private void chkInicioAuto_CheckedChanged(object sender, EventArgs e)
        {
            lblError.Text = "";
            // Fires when the user toggles the box and also when appFirma changes Checked from
            // code.
            if (chkInicioAuto.Checked)
            {
                iniciaOn();
            }
            else
            {
                iniciaOff();
            }
        }


        private void iniciaOn()
        {
            try
            {
                string targetPath = RUTA_INSTALACION + APP_FIRMA;
               
                // Shortcuts are created through the WScript.Shell COM object, used late-bound
                // through dynamic.
                Type t = Type.GetTypeFromProgID("WScript.Shell");
                dynamic sh = Activator.CreateInstance(t);
                var shortcut = sh.CreateShortCut(RUTA_INICIO + APP_FIRMA.Replace(".exe", ".lnk"));
                shortcut.TargetPath = targetPath;
                shortcut.Save();

                // Removes the start-menu copy left by iniciaOff, so the program has only one
                // shortcut at a time. File.Delete raises no error when that file is absent.
                File.Delete(RUTA_MENU_INICIO + "Firma Electrónica.lnk");
            }
            catch (Exception)
            {
                error("No se pudo ejecutar la solicitud");
            }
        }


        private void iniciaOff()
        {
            try
            {
                if (File.Exists(RUTA_INICIO + APP_FIRMA.Replace(".exe", ".lnk")))
                {
                    // Moves the shortcut rather than just deleting it: the copy to the start menu,
                    // overwriting any earlier one, keeps the program reachable after it leaves
                    // Startup.
                    File.Copy(RUTA_INICIO + APP_FIRMA.Replace(".exe", ".lnk"), RUTA_MENU_INICIO + "Firma Electrónica.lnk", true);
                    File.Delete(RUTA_INICIO + APP_FIRMA.Replace(".exe", ".lnk"));
                }
            }
            catch (Exception)
            {
                error("No se pudo ejecutar la solicitud. La aplicación no se ejecutará automáticamente");
            }
        }

        private void btnDesinstalar_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show("¿Confirma que desea desinstalar la aplicación de firma?", "Firma Electrónica", MessageBoxButtons.YesNo);
            if (result == DialogResult.Yes)
            {
                lblError.Text = "";

                lblError.ForeColor = Color.Blue;

                // The button does nothing while an uninstall is already running.
                if (!bwD.IsBusy)
                {
                    bwD.RunWorkerAsync();                    
                }
            }
        }

        private void bwD_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            List<string> comandos = new List<string>();
            try
            {
                // Stages 1, 2 and 3 map to the messages in bwD_ProgressChanged; the final 100 has
                // no message of its own.
                worker.ReportProgress(1);

                ServiceController sc = ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == NOMBRE_SERVICIO);
                if (sc != null)
                {
                    if (sc.Status.Equals(ServiceControllerStatus.Running))
                    {
                        // The service is stopped before it is deleted. When the service is not
                        // registered, this whole step is skipped.
                        sc.Stop();                        
                    }
                    comandos.Add("sc delete \"" + NOMBRE_SERVICIO + "\"");
                    setComandos(comandos);
                }

                Thread.Sleep(1000);

                worker.ReportProgress(2);

                Process[] pname = Process.GetProcessesByName(APP_FIRMA.Replace(".exe", ""));

                int id = 0;
                foreach (Process app in pname)
                {
                    id = app.Id;
                }

                if (id > 0)
                {
                    comandos = new List<string>();
                    // taskkill /IM matches by image name, so /F force-ends every running instance,
                    // not only the one whose Id was found.
                    comandos.Add("taskkill /F /IM FirmaElectronicaV2.exe");
                    setComandos(comandos);
                }
                
                Thread.Sleep(1000);

                worker.ReportProgress(3);

                if (File.Exists(RUTA_INICIO + APP_FIRMA.Replace(".exe", ".lnk")))
                {
                    File.Delete(RUTA_INICIO + APP_FIRMA.Replace(".exe", ".lnk"));
                }

                if (File.Exists(RUTA_MENU_INICIO + "Firma Electrónica.lnk"))
                {
                    File.Delete(RUTA_MENU_INICIO + "Firma Electrónica.lnk");
                }

                // The shortcuts are removed first, then both executables. Each delete is guarded
                // by an existence check, so files that are already gone do not stop the sequence.
                if (File.Exists(RUTA_INSTALACION + APP_FIRMA))
                {
                    File.Delete(RUTA_INSTALACION + APP_FIRMA);
                }
                if (File.Exists(RUTA_INSTALACION + APP_SERVICIO))
                {
                    File.Delete(RUTA_INSTALACION + APP_SERVICIO);                    
                }

                Thread.Sleep(1000);

                worker.ReportProgress(100);
            }
            catch (Exception)
            {
                MessageBox.Show("Ocurrió un error al desinstalar los componentes. Inténtelo nuevamente."); 
                // Setting Cancel marks the run as cancelled, which bwD_RunWorkerCompleted uses to
                // skip the success message.
                e.Cancel = true;
            }            
        }

        private void bwD_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Runs on the UI thread, so it can update lblError directly. The text is blue, as set
            // in btnDesinstalar_Click.
            if (e.ProgressPercentage == 1)
            {
                lblError.Text = "Desinstalando servicio ...";
            }

            if (e.ProgressPercentage == 2)
            {
                lblError.Text = "Desinstalando aplicación de firma ...";
            }

            if (e.ProgressPercentage == 3)
            {
                lblError.Text = "Eliminando accesos directos ...";
            }
        }

        private void bwD_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancelled when a step failed; its error was shown and the window stays open.
            if (e.Cancelled)
            {
                return;
            }
            MessageBox.Show("La aplicación se desinstaló correctamente", "Firma Electrónica");
            // The form closes only after a run that was not cancelled.
            this.Close();
        }
    }
}
