/*
 * Drives Form1 end to end on a non-Windows host. Each test lays out a fake installation (the app
 * executable copied from the test folder, an empty FEATest.exe and a service-status file), opens
 * the form, clicks its controls, and checks labels, processes and files. Limpiar runs before and
 * after every test, so no test inherits another's form, processes or files. Esperar pumps the
 * message loop while it polls, because the form runs on this thread and its updates only happen
 * while messages are processed. Pausa and Responder build on that loop.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace ConfiguracionFA.Tests
{
    // Runs under MONO_IOMAP=all, with stubs/ first on PATH and FA_SERVICIOS set (tests/run): the
    // install folder is /FAvanzada/, and the startup and Start Menu folders are the root.
    [TestFixture]
    public class Form1Tests
    {
        private const string INSTALACION = "/FAvanzada/";
        private const string ACCESO_INICIO = "/FirmaElectronicaV2.lnk";
        private const string ACCESO_MENU = "/Firma Electrónica.lnk";
        /// <summary>
        /// The file's name is the service key and its content is the status. FA_SERVICIOS must be
        /// set before the fixture loads, or Path.Combine fails while the class initialises.
        /// </summary>
        private static readonly string SERVICIO = Path.Combine(Environment.GetEnvironmentVariable("FA_SERVICIOS"), "ZentevioFirmaEATest3");

        private Form1 form;

        [SetUp]
        [TearDown]
        public void Limpiar()
        {
            // form is null before the first test, and already disposed after tests that close it.
            if (form != null && !form.IsDisposed)
            {
                form.Dispose();
            }
            // Each process is killed and awaited so that it has exited before the install folder
            // holding its executable is deleted.
            foreach (Process app in Process.GetProcessesByName("FirmaElectronicaV2"))
            {
                app.Kill();
                app.WaitForExit();
            }
            if (Directory.Exists(INSTALACION))
            {
                Directory.Delete(INSTALACION, true);
            }
            // File.Delete does nothing when the file is missing, so these lines run whether or not
            // the test created the files.
            File.Delete(ACCESO_INICIO);
            File.Delete(ACCESO_MENU);
            File.Delete(SERVICIO);
        }

        private void Instalar(string estadoServicio)
        {
            Directory.CreateDirectory(INSTALACION);
            // The real executable is copied so that launching it gives a process named
            // FirmaElectronicaV2, which tests can count and Limpiar can kill.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FirmaElectronicaV2.exe"), INSTALACION + "FirmaElectronicaV2.exe");
            File.WriteAllText(INSTALACION + "FEATest.exe", "");
            File.WriteAllText(SERVICIO, estadoServicio);
        }

        // As Program.Main does: a new Form1, shown so that Load runs; then openbox makes it active.
        private void Abrir()
        {
            form = new Form1();
            form.Show();
            // The test fails if the form is not the active form within 10 seconds.
            Esperar(() => Form.ActiveForm == form, 10);
        }

        private T Control<T>(string nombre) where T : Control
        {
            // Single throws unless exactly one control with that name exists anywhere in the
            // form's tree.
            return (T)form.Controls.Find(nombre, true).Single();
        }

        private static void Esperar(Func<bool> condicion, int segundos)
        {
            // Polls every 20 ms, pumping messages between checks. The final assert re-evaluates
            // the condition, so one that turns true right at the limit still passes.
            DateTime limite = DateTime.Now.AddSeconds(segundos);
            while (!condicion() && DateTime.Now < limite)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.IsTrue(condicion());
        }

        private static void Pausa(int segundos)
        {
            DateTime fin = DateTime.Now.AddSeconds(segundos);
            // Esperar gets one extra second so its own limit never ends the wait early. For
            // example, Pausa(2) waits until now plus 2 seconds, with a 3-second limit.
            Esperar(() => DateTime.Now > fin, segundos + 1);
        }

        // Answers each message box, as a user would, by clicking the first of its buttons whose
        // text is among the answers.
        private static Timer Responder(params string[] respuestas)
        {
            // This is the Windows Forms timer, so ticks run on this thread and only while messages
            // are pumped, such as inside Esperar or a modal box's loop.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                // Buttons from every open MessageBoxForm are pooled, and the first whose text is
                // listed is clicked. Which button is chosen therefore follows control order, not
                // the order of respuestas.
                Button boton = Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm")
                    .SelectMany(f => f.Controls.OfType<Button>()).FirstOrDefault(b => respuestas.Contains(b.Text));
                if (boton != null)
                {
                    boton.PerformClick();
                }
            };
            timer.Start();
            return timer;
        }

        [Test]
        public void SinInstalarMuestraQueLaAplicacionNoEstaInstalada()
        {
            Abrir();

            StringAssert.StartsWith("La aplicación no está instalada", Control<Label>("lblError").Text);
            Assert.AreEqual("Firma no disponible", Control<Label>("lblAppFirma").Text);
        }

        [Test]
        public void InstaladaConServicioDetenidoLaFirmaNoEstaDisponible()
        {
            Instalar("Stopped");

            Abrir();

            Assert.AreEqual("Firmador RES - v 1.0", form.Text);
            Assert.AreEqual("Firma no disponible", Control<Label>("lblAppFirma").Text);
            Assert.IsTrue(Control<Button>("btnAppFirma").Enabled);
            Assert.AreEqual("", Control<Label>("lblError").Text);
        }

        [Test]
        public void IniciarAppArrancaElServicioYLuegoLaApp()
        {
            Instalar("Stopped");
            Abrir();

            Control<Button>("btnAppFirma").PerformClick();
            // The first click should start the service, which shows as its file switching to
            // Running.
            Esperar(() => File.ReadAllText(SERVICIO).Trim() == "Running", 10);
            // Time for the bw worker to see the service running and refresh the status.
            Pausa(2);
            // Starting the service alone does not launch the app, so the status stays unavailable
            // until the second click.
            Assert.AreEqual("Firma no disponible", Control<Label>("lblAppFirma").Text);
            Assert.IsEmpty(Process.GetProcessesByName("FirmaElectronicaV2"));

            Control<Button>("btnAppFirma").PerformClick();

            Assert.AreEqual(1, Process.GetProcessesByName("FirmaElectronicaV2").Length);
            Assert.AreEqual("Listo para firmar", Control<Label>("lblAppFirma").Text);
            Assert.IsFalse(Control<Button>("btnAppFirma").Enabled);
        }

        [Test]
        public void IniciarAppSinServicioInstaladoDejaDeEsperarlo()
        {
            Instalar("Stopped");
            File.Delete(SERVICIO);
            Abrir();
            // The private worker is read by reflection so the test can wait for it to finish
            // rather than pause blindly.
            BackgroundWorker bw = (BackgroundWorker)typeof(Form1).GetField("bw", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

            Control<Button>("btnAppFirma").PerformClick();

            // With no service file, the worker must give up within 5 seconds and leave the button
            // enabled for another try.
            Esperar(() => !bw.IsBusy, 5);
            Assert.AreEqual("Firma no disponible", Control<Label>("lblAppFirma").Text);
            Assert.IsTrue(Control<Button>("btnAppFirma").Enabled);
        }

        [Test]
        public void DesinstalarQuitaServicioAppYAccesosYCierra()
        {
            Instalar("Running");
            // The app is already running, so the uninstall must stop it.
            Process app = Process.Start(INSTALACION + "FirmaElectronicaV2.exe");
            File.WriteAllText(ACCESO_INICIO, "");
            File.WriteAllText(ACCESO_MENU, "");
            Abrir();
            Assert.AreEqual("Listo para firmar", Control<Label>("lblAppFirma").Text);

            // "Yes" answers the confirmation and "OK" answers the later notices. Leaving the using
            // block disposes the timer, which stops it.
            using (Responder("Yes", "OK"))
            {
                Control<Button>("btnDesinstalar").PerformClick();
                Esperar(() => form.IsDisposed, 20);
            }

            Assert.IsFalse(File.Exists(SERVICIO));
            // WaitForExit(5000) is true only if the process ended within 5 seconds.
            Assert.IsTrue(app.WaitForExit(5000));
            Assert.IsFalse(File.Exists(ACCESO_INICIO));
            Assert.IsFalse(File.Exists(ACCESO_MENU));
            Assert.IsFalse(File.Exists(INSTALACION + "FirmaElectronicaV2.exe"));
            Assert.IsFalse(File.Exists(INSTALACION + "FEATest.exe"));
        }

        [Test]
        public void DesinstalarRespondidoNoNoCambiaNada()
        {
            Instalar("Running");
            File.WriteAllText(ACCESO_MENU, "");
            Abrir();

            using (Responder("No"))
            {
                Control<Button>("btnDesinstalar").PerformClick();
            }
            // Gives any delayed effect of the refused uninstall time to show before the checks.
            Pausa(2);

            Assert.IsFalse(form.IsDisposed);
            Assert.AreEqual("Running", File.ReadAllText(SERVICIO).Trim());
            Assert.IsTrue(File.Exists(ACCESO_MENU));
            Assert.IsTrue(File.Exists(INSTALACION + "FirmaElectronicaV2.exe"));
            Assert.IsTrue(File.Exists(INSTALACION + "FEATest.exe"));
        }

        [Test]
        public void IniciarAutomaticamenteSigueAlAccesoYAlDesmarcarloLoMueve()
        {
            Instalar("Stopped");
            File.WriteAllText(ACCESO_INICIO, "acceso");
            Abrir();
            CheckBox chk = Control<CheckBox>("chkInicioAuto");
            Assert.IsTrue(chk.Checked);
            // OnClick is protected, so it is reached by reflection. Calling it raises the click as
            // a user would, rather than only setting Checked.
            MethodInfo clic = typeof(CheckBox).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance);

            clic.Invoke(chk, new object[] { EventArgs.Empty });

            Assert.IsFalse(chk.Checked);
            Assert.IsFalse(File.Exists(ACCESO_INICIO));
            // Unchecking moves the startup shortcut to the Start Menu path with its content kept.
            Assert.AreEqual("acceso", File.ReadAllText(ACCESO_MENU));

            // Checking it builds the shortcut through COM, which this host lacks.
            clic.Invoke(chk, new object[] { EventArgs.Empty });

            Assert.AreEqual("No se pudo ejecutar la solicitud", Control<Label>("lblError").Text);
        }

        [Test]
        public void CerrarCierraLaVentana()
        {
            Abrir();

            Control<Button>("btnCerrar").PerformClick();

            Assert.IsTrue(form.IsDisposed);
        }
    }
}
