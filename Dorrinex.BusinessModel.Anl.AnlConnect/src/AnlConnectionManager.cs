/*
 * Builds an IAnlConnection at runtime by loading a type by its assembly-qualified name and
 * creating it with its parameterless constructor, throwing when either step yields nothing.
 */
using System;

namespace Dorrinex.BusinessModel.Anl.AnlConnect
{
    public class AnlConnectionManager
    {
        public static IAnlConnection CreateConnection()
        {
            IAnlConnection connection = null;
            Type type = null;
            try
            {
                type = Type.GetType("Dorrinex.Cli.Anl.AnlConnection,Dorrinex.Cli.Anl");
            }
            catch (Exception exc)
            {
                throw exc;
            }

            // Type.GetType returns null rather than throwing when the type or assembly cannot be
            // found, so this check covers that case.
            if (type != null)
            {
                // The as-cast gives null if the created object does not implement IAnlConnection.
                connection = Activator.CreateInstance(type) as IAnlConnection;
                if (connection == null)
                {
                    throw new Exception("Instanz von AnlConnection konnte nicht erstellt werden");
                }
            }
            else
            {
                throw new Exception("Der Typ AnlConnection konnte nicht geladen werden");
            }

            return connection;
        }
    }
}
