// Does what the COM client does: loads KSoAdpmc, logs in, then works through IAppServer.
using System;
using Midas;
using KSoAdpmcBD;

public static class Example
{
    /// <summary>
    /// Expects at least three arguments and reads args[0] first, so an empty or short args array
    /// throws IndexOutOfRangeException. The first two go to Set_Appserver in the form the tests use
    /// (host:port, then the service path), and args[2] is the user name for the login.
    /// </summary>
    public static int Main(string[] args)
    {
        var servidor = new KSoAdpmc();
        servidor.Set_Appserver(args[0], args[1]);
        object datosSalida;
        string error;
        // A return of 1 means the login was rejected. Without a login, the IAppServer calls below
        // fail, because the server requires one first.
        if (servidor.ProgramLogin(new object[] { args[2] }, out datosSalida, out error) == 1)
        {
            Console.WriteLine($"Login rechazado: {error}");
            return 1;
        }
        Console.WriteLine($"Login: {((object[])datosSalida)[0]}");

        IAppServer appServer = servidor;
        object ownerData = null;
        // DBNull.Value is the empty Params value, as in the tests, where it comes back through the
        // ref as an empty string.
        object parametros = DBNull.Value;
        int errores, registros;
        appServer.AS_ApplyUpdates("Clientes", "1;Ana;Bogota", -1, out errores, ref ownerData);
        Console.WriteLine($"Aplicado a Clientes con {errores} errores");
        Console.WriteLine($"Registros: {appServer.AS_GetRecords("Clientes", -1, out registros, 0, "", ref parametros, ref ownerData)}");
        Console.WriteLine($"Proveedores: {appServer.AS_GetProviderNames()}");
        Console.WriteLine($"Fecha del servidor: {servidor.BuscarFechaServidor()}");
        // After Dispose, any further call on servidor fails.
        servidor.Dispose();
        return 0;
    }
}
