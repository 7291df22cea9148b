// Stand-in for the Link chat server, which is not part of this project and cannot be had. It is
// written from what the client sends and decodes (frmMain), so that the client's network jobs run
// for real on this machine. Usage: LinkServer.exe port serverpassword adminpassword [address]
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LinkClient;

namespace LinkServer
{
    class Program
    {
        private const string sVersion = "0.35";

        private static int iPort;
        private static string sServerPassword;
        private static string sAdminPassword;
        private static readonly List<Client> lClients = new List<Client>();
        private static readonly List<string> lBanned = new List<string>();

        private class Client
        {
            public TcpClient SocketClient;
            public NetworkStream Stream;
            public string Nickname;
            public bool Verified;
        }

        static void Main(string[] args)
        {
            iPort = int.Parse(args[0]);
            sServerPassword = args[1];
            sAdminPassword = args[2];
            IPAddress ipAddress = IPAddress.Parse(args.Length > 3 ? args[3] : "127.0.0.1");

            TcpListener tListener = new TcpListener(ipAddress, iPort);
            tListener.Start();
            Console.WriteLine("Listening on " + ipAddress + ":" + iPort);

            while (true)
            {
                Client cClient = new Client();
                cClient.SocketClient = tListener.AcceptTcpClient();
                cClient.Stream = cClient.SocketClient.GetStream();
                Thread tClient = new Thread(() => Serve(cClient));
                tClient.IsBackground = true;
                tClient.Start();
            }
        }

        private static void Serve(Client cClient)
        {
            byte[] myReadBuffer = new byte[cClient.SocketClient.ReceiveBufferSize];

            try
            {
                while (true)
                {
                    int iRead = cClient.Stream.Read(myReadBuffer, 0, myReadBuffer.Length);

                    if (iRead == 0)
                    {
                        break;
                    }

                    string sPacket = Encryption.DecryptData(Encoding.ASCII.GetString(myReadBuffer, 0, iRead).ToCharArray()).Replace("\0", string.Empty);
                    Console.WriteLine((cClient.Nickname ?? "?") + " <- " + sPacket);

                    if (!Handle(cClient, sPacket))
                    {
                        Reset(cClient);
                        return;
                    }
                }
            }
            catch (Exception)
            {
            }

            Leave(cClient);
        }

        /// <summary>
        /// Handles one packet; false means the connection is to be reset.
        /// </summary>
        private static bool Handle(Client cClient, string sPacket)
        {
            if (!cClient.Verified)
            {
                cClient.Verified = sPacket.Equals(sVersion + "|Link" + sServerPassword);
                return cClient.Verified;
            }

            if (sPacket.StartsWith("N"))
            {
                string sNickname = sPacket.Substring(1);

                lock (lClients)
                {
                    if (FindClient(sNickname) != null || (cClient.Nickname == null && lBanned.Contains(sNickname)))
                    {
                        return cClient.Nickname != null;
                    }

                    if (cClient.Nickname == null)
                    {
                        lClients.Add(cClient);
                    }

                    cClient.Nickname = sNickname;
                }
            }
            else if (cClient.Nickname == null)
            {
                return true;
            }
            else if (sPacket.StartsWith("U"))
            {
                StringBuilder sUsers = new StringBuilder("U");

                foreach (Client cUser in Clients())
                {
                    sUsers.Append(cUser.Nickname + "\n");
                }

                Send(cClient, sUsers.ToString());
            }
            else if (sPacket.StartsWith("I"))
            {
                Send(cClient, "ILink server " + sVersion + " on port " + iPort + ", " + Clients().Count + " user(s) connected");
            }
            else if (sPacket.StartsWith("M"))
            {
                foreach (Client cUser in Clients())
                {
                    Send(cUser, "M" + cClient.Nickname + ": " + sPacket.Substring(1));
                }
            }
            else if (sPacket.StartsWith("P") && sPacket.Contains(":"))
            {
                int iColon = sPacket.IndexOf(':');
                Client cTarget;

                lock (lClients)
                {
                    cTarget = FindClient(sPacket.Substring(1, iColon - 1));
                }

                if (cTarget != null)
                {
                    Send(cTarget, "P" + cClient.Nickname + ": " + sPacket.Substring(iColon + 1));
                }
            }
            else if ((sPacket.StartsWith("K") || sPacket.StartsWith("B")) && sPacket.Contains("|"))
            {
                int iBar = sPacket.IndexOf('|');
                Client cTarget;

                if (sPacket.Substring(1, iBar - 1).Equals(sAdminPassword))
                {
                    lock (lClients)
                    {
                        cTarget = FindClient(sPacket.Substring(iBar + 1));

                        if (sPacket.StartsWith("B"))
                        {
                            lBanned.Add(sPacket.Substring(iBar + 1));
                        }
                    }

                    if (cTarget != null)
                    {
                        Send(cTarget, sPacket.Substring(0, 1));
                        cTarget.SocketClient.Close();
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// One write a packet, then a pause, because the client decodes one packet a read.
        /// </summary>
        private static void Send(Client cClient, string sPacket)
        {
            byte[] myWriteBuffer = Encoding.ASCII.GetBytes(Encryption.EncryptData(sPacket.ToCharArray()));

            lock (cClient)
            {
                try
                {
                    cClient.Stream.Write(myWriteBuffer, 0, myWriteBuffer.Length);
                    Console.WriteLine(cClient.Nickname + " -> " + sPacket.Replace("\n", "\\n"));
                    Thread.Sleep(100);
                }
                catch (Exception)
                {
                }
            }
        }

        private static List<Client> Clients()
        {
            lock (lClients)
            {
                return new List<Client>(lClients);
            }
        }

        private static Client FindClient(string sNickname)
        {
            return lClients.Find(cUser => cUser.Nickname.Equals(sNickname));
        }

        /// <summary>
        /// Waits for the client to finish its login (version, nickname and "I", 100 ms apart) and
        /// to start listening, so that it reads the reset and reports its connection error.
        /// </summary>
        private static void Reset(Client cClient)
        {
            Thread.Sleep(500);
            Console.WriteLine("reset " + (cClient.Nickname ?? "?"));
            cClient.SocketClient.LingerState = new LingerOption(true, 0);
            cClient.SocketClient.Close();
            Leave(cClient);
        }

        private static void Leave(Client cClient)
        {
            lock (lClients)
            {
                if (lClients.Remove(cClient))
                {
                    Console.WriteLine(cClient.Nickname + " left");
                }
            }

            cClient.SocketClient.Close();
        }
    }
}
