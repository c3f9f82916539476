using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using Midas;
using KSoAdpmcBD;
using KSoAdpmcBD.AppServer;
using Xunit;

// Every test opens the stand-in server on the same port: they run one after another.
public class KSoAdpmcTests : IDisposable
{
    const int Puerto = 8191;
    const string Nombre = "KSoAdpmcWCF";
    /// <summary>
    /// The server keeps its provider data in static dictionaries, so anything stored here lasts
    /// across hosts and across tests in the same process.
    /// </summary>
    ServiceHost host = ServidorAplicacion.AbrirServidor(Puerto, Nombre);

    public void Dispose()
    {
        host.Abort();
    }

    /// <summary>
    /// Returns the client even when the login fails, so the caller can inspect resultado and error
    /// and still dispose the client.
    /// </summary>
    static KSoAdpmc Conectar(string usuario, out int resultado, out object datosSalida, out string error)
    {
        var servidor = new KSoAdpmc();
        servidor.Set_Appserver($"localhost:{Puerto}", Nombre);
        resultado = servidor.ProgramLogin(new object[] { usuario }, out datosSalida, out error);
        return servidor;
    }

    static KSoAdpmc Conectar()
    {
        int resultado;
        object datosSalida;
        string error;
        var servidor = Conectar("ana", out resultado, out datosSalida, out error);
        Assert.Equal(0, resultado);
        return servidor;
    }

    /// <summary>
    /// A new host starts new per-session server objects with no logged-in user. Clients that were
    /// connected must reconnect and log in again before any call succeeds.
    /// </summary>
    void ReabrirServidor()
    {
        host.Abort();
        host = ServidorAplicacion.AbrirServidor(Puerto, Nombre);
    }

    [Fact]
    public void LoginDevuelveLosDatosYRechazaUnUsuarioVacio()
    {
        int resultado;
        object datosSalida;
        string error;
        using (var servidor = Conectar("ana", out resultado, out datosSalida, out error))
        {
            Assert.Equal(0, resultado);
            // The server answers a successful login with an array that holds only the user.
            Assert.Equal(new object[] { "ana" }, (object[])datosSalida);
            // A login that doesn't reach the server (Mono reports the lost connection as a timeout) fails.
            ReabrirServidor();
            Assert.Equal(1, servidor.ProgramLogin(new object[] { "ana" }, out datosSalida, out error));
        }
        // An empty user name is rejected with 1 before the server stores it.
        using (Conectar("", out resultado, out datosSalida, out error))
        {
            Assert.Equal(1, resultado);
            Assert.Equal("Falta el usuario", error);
        }
    }

    [Fact]
    public void ProveedoresGuardanYDevuelvenDatos()
    {
        using (var servidor = Conectar())
        {
            IAppServer appServer = servidor;
            object ownerData = null;
            object parametros = DBNull.Value;
            int errores, registros;
            // The server returns null here, and the client is expected to deliver it as
            // DBNull.Value.
            Assert.Equal(DBNull.Value, appServer.AS_ApplyUpdates("Clientes", "1;Ana", -1, out errores, ref ownerData));
            // RecsOut is 1 because a value is stored under "Clientes", and the Delta from the
            // previous line comes back unchanged.
            Assert.Equal("1;Ana", appServer.AS_GetRecords("Clientes", -1, out registros, 0, null, ref parametros, ref ownerData));
            Assert.Equal(1, registros);
            Assert.Equal("", parametros);
            // The test uses Contains rather than Equal because earlier tests in the process may
            // have added other providers.
            Assert.Contains("Clientes", ((string)appServer.AS_GetProviderNames()).Split(','));
            object execParams = "id=1";
            // AS_Execute stores Params under the provider name, and AS_GetParams reads them back.
            appServer.AS_Execute("Pedidos", "select", ref execParams, ref ownerData);
            Assert.Equal("id=1", appServer.AS_GetParams("Pedidos", ref ownerData));
            Assert.Equal("fila", appServer.AS_RowRequest("Clientes", "fila", 0, ref ownerData));
            Assert.Equal("a,b", appServer.AS_DataRequest("Clientes", new object[] { "a", "b" }));
            // The server joins Data with commas. As the Generic case below shows, DBNull.Value
            // arrives as { "" }, so joining it gives an empty string.
            Assert.Equal("", appServer.AS_DataRequest("Clientes", DBNull.Value));
        }
    }

    [Fact]
    public void OtrasLlamadasLleganAlServidor()
    {
        using (var servidor = Conectar())
        {
            object datosSalida;
            string error;
            Assert.Equal(2, servidor.Generic(new object[] { "x", 5 }, out datosSalida));
            Assert.Equal(new object[] { "x", 5 }, (object[])datosSalida);
            // DBNull.Value reaches the server as a one-element array holding an empty string, so
            // the count is 1.
            Assert.Equal(1, servidor.Generic(DBNull.Value, out datosSalida));
            Assert.Equal(new object[] { "" }, (object[])datosSalida);
            Assert.InRange(servidor.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            servidor.ActualizarSalidas("NM001");
            servidor.BuscarPathProgramaArreglo(new object[] { "nomina" }, "-a", "U", "ana", out datosSalida);
            // The server builds each entry as the program name plus ".exe" and the parameters:
            // "nomina" with "-a" gives "nomina.exe -a".
            Assert.Equal(new object[] { "nomina.exe -a" }, (object[])datosSalida);
            Assert.Equal(3, servidor.GenerarRMT(new object[] { 1, 2, 3 }));
            servidor.AsignaEmpresa(new object[] { "001" });
            Assert.Equal(0, servidor.EjecutarSQL(new object[] { "select 1" }, out datosSalida, out error));
            Assert.Equal(new object[] { "select 1" }, (object[])datosSalida);
            Assert.Equal(1, servidor.EjecutarSQL(new object[] { "" }, out datosSalida, out error));
            Assert.Equal("La sentencia SQL esta vacia", error);
        }
    }

    [Fact]
    public void FallaDelServidorLlegaComoCOMException()
    {
        // This client never logs in, so the server's session check raises a fault whose message
        // names ProgramLogin. The test expects that fault as a COMException carrying the same
        // text.
        using (var servidor = new KSoAdpmc())
        {
            servidor.Set_Appserver($"localhost:{Puerto}", Nombre);
            var ex = Assert.Throws<COMException>(() => servidor.AS_GetProviderNames());
            Assert.Contains("ProgramLogin", ex.Message);
        }
    }

    [Fact]
    public void ConexionPerdidaSeReconectaConElUltimoLogin()
    {
        using (var servidor = Conectar())
        {
            IAppServer appServer = servidor;
            object ownerData = null;
            object parametros = DBNull.Value;
            object datosSalida;
            string error;
            int errores, registros;
            appServer.AS_ApplyUpdates("Reconexion", "datos", -1, out errores, ref ownerData);
            ReabrirServidor();
            // This succeeds only if the client reconnects and repeats the last login. The new
            // session has no user, and the server would otherwise fault.
            Assert.Equal("datos", appServer.AS_GetRecords("Reconexion", -1, out registros, 0, "", ref parametros, ref ownerData));
            // Under Mono a lost connection is a timeout: an update or statement that timed out isn't sent again.
            ReabrirServidor();
            // The update fails instead of being repeated. The next line confirms that "otros" was
            // never stored.
            Assert.Throws<COMException>(() => appServer.AS_ApplyUpdates("Reconexion", "otros", -1, out errores, ref ownerData));
            Assert.Equal("datos", appServer.AS_GetRecords("Reconexion", -1, out registros, 0, "", ref parametros, ref ownerData));
            ReabrirServidor();
            Assert.Throws<COMException>(() => servidor.EjecutarSQL(new object[] { "select 1" }, out datosSalida, out error));
            // After the failed attempt the client is connected again, so the same statement now
            // returns 0.
            Assert.Equal(0, servidor.EjecutarSQL(new object[] { "select 1" }, out datosSalida, out error));
            ReabrirServidor();
            var ex = Assert.Throws<COMException>(() => servidor.Generic(new object[] { "x" }, out datosSalida));
            // Generic is not repeated after a timeout either, and the exception's message must
            // carry this timeout text.
            Assert.Contains("El tiempo de inactividad ha sido superado", ex.Message);
        }
    }

    [Fact]
    public void DisposeCierraElCanalYLoAbortaSinServidor()
    {
        var servidor = Conectar();
        object datosSalida;
        servidor.Dispose();
        var ex = Assert.Throws<COMException>(() => servidor.Generic(new object[] { "x" }, out datosSalida));
        // A call on a disposed client reaches the caller as a COMException whose message names
        // ObjectDisposedException.
        Assert.Contains("ObjectDisposedException", ex.Message);
        servidor = Conectar();
        // The host goes away while this client is still open, so the next call fails. Dispose
        // after that must still finish without a server.
        host.Abort();
        Assert.Throws<COMException>(() => servidor.Generic(new object[] { "x" }, out datosSalida));
        servidor.Dispose();
    }
}
