/*
 * Writes a message as one line to a named pipe on the local machine, sending it on a background
 * task so Notify returns at once.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;
using AppServices;
using Stores;
using App.Security.Keys;

namespace App.Publishing
{
    internal sealed class NamedPipeNotifier: INotifier
    {
        public void Notify(string message)
        {
            Task.Factory.StartNew(() => SendToPipe(message));
        }

        /// <summary>
        /// Sends a message through the current store's named pipe
        /// </summary>
        public void SendToPipe(string message)
        {
            try {
                // The pipe name is the current store's name with "pipe" appended; a connect
                // timeout or any other exception is caught and dropped below.
                using (var client = new NamedPipeClientStream(".", $"{ StoreProvider.CurrentStore.StoreName}pipe", PipeDirection.Out))
                {
                    client.Connect(5000); // Max connect time 5s
                    using (var writer = new StreamWriter(client))
                    {
                        writer.WriteLine(message);
                    }
                    client.Close();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
