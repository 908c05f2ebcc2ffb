/*
 * Connects this program to a user server over TCP. It keeps the server's location in a CRC-checked
 * binary registry value, and it sends framed binary requests to log on, log off, change a
 * password, submit a signature, and register, update or rename a user. The request methods build a
 * little-endian payload, set Locked and call OpenSession. OpenSession sends a header and the
 * payload, reads the reply, and passes it to the Process* parser chosen by the command that was
 * sent. The static _User account is filled from the log-on reply and read back by later requests.
 * The static constructor loads the registry settings first; until Port and ServerIPAddress are
 * set, requests either fail or, where HasServerConfigured is tested, return SUCCESS without
 * contacting the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using Microsoft.Win32;
using Devices;

namespace DraveFen.SDK.DraveFenIO
{
    /// <summary>
    /// Server settings live on the one instance reached through Instance, while every operation is
    /// static and shares the static _User and _stream fields.
    /// </summary>
    [Serializable]
    sealed class UserServer
    {
        /// <summary>
        /// Only the _Instance initializer calls this constructor. Port 0 and an empty address make
        /// HasServerConfigured false until the registry values are loaded.
        /// </summary>
        private UserServer()
        {
            VersionMajor = 0;
            VersionMinor = 0;
            Port = 0;
            ServerName = "";
            ServerIPAddress = "";
            Checksum = 0;
            Response = new List<byte>();
            ServerIP4 = new byte[4];
            ServerIP6 = new byte[6];
            ServerAddress = null;

            // _stream is static, so this assignment clears the shared stream rather than a
            // per-instance one.
            _stream = null;
        }

        /// <summary>The server settings are read from the registry when the class is first used.</summary>
        static UserServer()
        {
            // Static field initializers run before this body, so _User and _Instance already exist
            // here. The returned code is discarded. If the value parses but the connection test
            // fails, Port and ServerIPAddress keep the values that were read.
            LoadServerFromRegistry();
        }

        #region _Private Data___________________________________________________

        /// <summary>
        /// Highest protocol version accepted from the registry value and from the open-session
        /// reply. Major and minor are compared separately: 1.0 passes, while 1.1 or 2.0 is
        /// rejected.
        /// </summary>
        private const ushort VERSION_MAJOR = 1;
        private const ushort VERSION_MINOR = 0;

        /// <summary>
        /// Command codes written as the 2-byte command in each request; OpenSession's switch uses
        /// the same value to pick the reply parser.
        /// </summary>
        private const ushort CMD_OPEN_SESSION = 1;
        private const ushort CMD_USER_LOG_OFF = 2628;
        private const ushort CMD_USER_LOG_ON = 2629;
        private const ushort CMD_GET_DIGITAL_SIGNATURES = 2630;
        private const ushort CMD_CHANGE_PASSWORD = 2631;
        private const ushort CMD_ADD_DIGITAL_SIGNATURE = 2914;
        private const ushort CMD_REGISTER_USER = 2915;
        private const ushort CMD_UPDATE_USER = 2916;
        private const ushort CMD_RESERVED_2917 = 2917;
        private const ushort CMD_UPDATE_USER_NAME = 2918;
        private const ushort CMD_RESERVED_2919 = 2919;
        private const ushort CMD_RESERVED_2920 = 2920;
        private const ushort CMD_RESERVED_2921 = 2921;

        /// <summary>
        /// Reply codes that each Process* method expects at offset 12 of the reply. A different
        /// code makes the operation fail.
        /// </summary>
        private const ushort RESPONSE_OPEN_SESSION = 49;
        private const ushort RESPONSE_USER_LOG_OFF = 2756;
        private const ushort RESPONSE_USER_LOG_ON = 2757;
        private const ushort RESPONSE_GET_DIGITAL_SIGNATURES = 2758;
        private const ushort RESPONSE_CHANGE_PASSWORD = 2759;
        private const ushort RESPONSE_ADD_DIGITAL_SIGNATURE = 2978;
        private const ushort RESPONSE_REGISTER_USER = 2979;
        private const ushort RESPONSE_UPDATE_USER = 2980;
        private const ushort RESPONSE_RESERVED_2981 = 2981;
        private const ushort RESPONSE_UPDATE_USER_NAME = 2982;
        private const ushort RESPONSE_RESERVED_2983 = 2983;
        private const ushort RESPONSE_RESERVED_2984 = 2984;
        private const ushort RESPONSE_RESERVED_2985 = 2985;

        private const ushort REQUEST_IX_CMD = 0;
        private const ushort REQUEST_IX_LENGTH = 2;
        private const ushort REQUEST_IX_NAME_LENGTH = 6;
        private const ushort REQUEST_IX_NAME = 8;

        /// <summary>
        /// The Guid constructor throws on a badly formatted string, and because the instance is
        /// created in a static initializer, that would surface as a type-initialization failure.
        /// </summary>
        private Guid ServerGuid = new Guid(ResourceStrings.GetString(3973));

        /// <summary>
        /// Account parsed from the log-on reply by LoadStoreret and extended with signatures. LogOn
        /// copies it out, the request builders read its UserName, and LogOff resets it.
        /// </summary>
        private static UserAccount _User = new UserAccount();
        private static UserServer _Instance = new UserServer();
        /// <summary>
        /// Set only by the two Test* methods, which close it before they return.
        /// </summary>
        private static Stream _stream = null;

        #endregion

        #region _Internal Members_______________________________________________
        internal List<byte> Response;
        internal byte[] ServerIP4;
        internal byte[] ServerIP6;

        internal ushort VersionMajor { get; set; }            //  Version number of the server.
        internal ushort VersionMinor { get; set; }
        internal ushort Port { get; set; }                    //  Port number on which the server listens.
        internal string ServerName { get; set; }              //  Printable & non-unique name of the server.
        internal string ServerIPAddress { get; set; }         //  Set to server's current IPV4 or IPV6 address.
        internal uint Checksum { get; set; }                  //  CRC checksum of the server id.
        /// <summary>
        /// Set true while a registry load or save, or a server request, is running. Load and save
        /// refuse to start while it is set, but the request methods set it without testing it. It
        /// is a plain bool property.
        /// </summary>
        internal bool Locked { get; set; }

        internal System.Net.IPAddress ServerAddress { get; set; }     //  Server's IP address abstraction.

        internal static UserServer Instance { get { return _Instance; } }

        #endregion

        #region _Internal Members_______________________________________________

        /// <summary>
        /// Both parts are needed: a nonzero port and an address string other than empty.
        /// </summary>
        internal static bool HasServerConfigured()
        {
            if (Instance.Port != 0)
            {
                if (Instance.ServerIPAddress != string.Empty)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary> Check that the given server exists on this network. </summary>
        internal static ERROR_CODES TestHostConnection(ushort port, string serverIP)
        {
            // TcpClient is created inside the try, so its constructor resolves the host name and
            // connects, and any failure there becomes CONNECT_SERVER.
            TcpClient client = null;
            ERROR_CODES result = ERROR_CODES.SUCCESS;

            //  Open a client connection to the server.
            try
            {
                client = new TcpClient(serverIP, port);
            }
            catch (Exception ex)
            {
                string _e = ex.Message;

                if (client != null)
                {
                    client.Close();
                }
                return ERROR_CODES.CONNECT_SERVER;
            }

            if (client == null)
            {
                return ERROR_CODES.CONNECT_SERVER;
            }

            //  Attempt to connect to the server in question, and if
            //  connection is successful, server exists.
            //
            try
            {
                //  Get a client stream for reading and writing.
                _stream = client.GetStream();

                // No bytes are exchanged; success only means the TCP connect and GetStream worked,
                // and the stream is closed straight away.
                StreamReader sRead = new StreamReader(_stream);
                StreamWriter sWrite = new StreamWriter(_stream);

                if (sRead == null || sWrite == null)
                {
                    result = ERROR_CODES.CONNECT_SERVER;
                }

                _stream.Close();
            }
            finally
            {
                // The finally closes the client even if GetStream throws, but with no catch here
                // that exception still reaches the caller.
                client.Close();
            }
            return result;
        }


        /// <summary> Check that the given server exists on this network. </summary>
        internal static ERROR_CODES TestAddressConnection(ushort port, IPAddress serverIP)
        {
            // Same check as TestHostConnection, but it takes a parsed address and connects after
            // constructing the client instead of in the constructor.
            TcpClient client = null;
            ERROR_CODES result = ERROR_CODES.SUCCESS;

            //  Open a client connection to the server.
            try
            {
                client = new TcpClient();
                client.Connect(serverIP, port);
            }
            catch (Exception eks)
            {
                string s = eks.Message;

                if (client != null)
                {
                    client.Close();
                }
                return ERROR_CODES.CONNECT_SERVER;
            }

            if (client == null)
            {
                return ERROR_CODES.CONNECT_SERVER;
            }

            //  Attempt to connect to the server in question, and if
            //  connection is successful, server exists.
            //
            try
            {
                //  Get a client stream for reading and writing.
                _stream = client.GetStream();

                StreamReader sRead = new StreamReader(_stream);
                StreamWriter sWrite = new StreamWriter(_stream);


                if (sRead == null || sWrite == null)
                {
                    result = ERROR_CODES.CONNECT_SERVER;
                }

                _stream.Close();
            }
            finally
            {
                client.Close();
            }
            return result;
        }

        /// <summary>
        /// The value read is [u16 major][u16 minor][u16 port][u32 address length][ASCII
        /// address][u32 name length][ASCII name][4-byte CRC of everything before it]. With both
        /// strings empty that is 2+2+2+4+4+4 = 18 bytes, the minimum accepted. An 8-character
        /// address and a 3-character name give 29 bytes, with the CRC covering the first 25.
        /// </summary>
        internal static ERROR_CODES LoadServerFromRegistry()
        {
            if (Instance.Locked)
            {
                return ERROR_CODES.CONNECT_SERVER;
            }

            ERROR_CODES result = ERROR_CODES.SUCCESS;
            // Returns inside the try still pass through the finally, so the root key is closed and
            // Locked is cleared on every exit taken after this point.
            Instance.Locked = true;

            // Cleared first so it stays false when the key or value is missing. It becomes true as
            // soon as a binary value is found, even if parsing then fails.
            UserSession.Instance.RequiredLogOn = false;

            RegistryKey _rootKey;
            // Choosing the view from the operating system rather than the process means a 32-bit
            // process on a 64-bit system still reads the 64-bit view.
            if (Environment.Is64BitOperatingSystem)
            {
                _rootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            }
            else
            {
                _rootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            }

            try
            {
                // Tries one key path and falls back to a second one; the value name is the same
                // under both.
                RegistryKey _subKey = _rootKey.OpenSubKey(ResourceStrings.GetString(3779));
                if (null == _subKey)
                {
                    _subKey = _rootKey.OpenSubKey(ResourceStrings.GetString(3810));
                }

                if (null != _subKey)
                {
                    object oID = _subKey.GetValue(ResourceStrings.GetString(3865));
                    if (oID != null)
                    {
                        // A value of any other kind is ignored, and the result stays SUCCESS.
                        if (_subKey.GetValueKind(ResourceStrings.GetString(3865)) == RegistryValueKind.Binary)
                        {
                            UserSession.Instance.RequiredLogOn = true;
                            byte[] b = (byte[])oID;
                            List<byte> lb = new List<byte>();
                            lb.AddRange(b);

                            byte[] checksum = new byte[4];
                            if (lb.Count < 18)
                            {
                                //  Incorrect key format.
                                return ERROR_CODES.SERVER_KEY;
                            }

                            // The CRC covers all bytes but the last four, and its first four bytes
                            // must equal those trailing four in order. This matches what
                            // SaveServerToRegistry appends.
                            checksum =
                            ByteConverter.CalculateCrc(lb.GetRange(0, lb.Count - 4).ToArray());

                            if (checksum[0] != lb[lb.Count - 4] || checksum[1] != lb[lb.Count - 3] ||
                                checksum[2] != lb[lb.Count - 2] || checksum[3] != lb[lb.Count - 1])
                            {
                                //  Incorrect key format.
                                return ERROR_CODES.SERVER_KEY;
                            }

                            int iIndex = 0;
                            // BitConverter uses the machine's byte order, so the value read here
                            // must have been written by BitConverter on a machine with the same
                            // byte order, as SaveServerToRegistry does.
                            Instance.VersionMajor = BitConverter.ToUInt16(b, iIndex);
                            iIndex += 2;

                            Instance.VersionMinor = BitConverter.ToUInt16(b, iIndex);
                            iIndex += 2;

                            // Returns before Port is read, so Port stays at its previous value,
                            // which is 0 on first load.
                            if (Instance.VersionMajor > VERSION_MAJOR ||
                                Instance.VersionMinor > VERSION_MINOR)
                            {
                                return ERROR_CODES.CONNECT_SERVER;
                            }

                            Instance.Port = BitConverter.ToUInt16(b, iIndex);
                            iIndex += 2;

                            // The lengths come from the value itself. A length that runs past the
                            // end makes GetString throw, and the catch below reports that as
                            // REGISTRY_ACCESS.
                            uint uiLength = BitConverter.ToUInt32(b, iIndex);
                            iIndex += 4;

                            Instance.ServerIPAddress = Encoding.ASCII.GetString(b, iIndex, (int)uiLength);
                            iIndex += (int)uiLength;

                            uiLength = BitConverter.ToUInt32(b, iIndex);
                            iIndex += 4;

                            // The name is the last field parsed; the trailing CRC has already been
                            // checked and is not read again.
                            Instance.ServerName = Encoding.ASCII.GetString(b, iIndex, (int)uiLength);

                            // Loading performs a network round trip. ServerExist also replaces
                            // VersionMajor and VersionMinor with the version the server reports.
                            if (!HasServerConfigured() || !ServerExist())
                            {
                                return ERROR_CODES.CONNECT_SERVER;
                            }
                            UserSession.Instance.RequiredLogOn = true;
                        }
                    }
                    else
                    {
                        //  Server value is missing.
                        result = ERROR_CODES.FAILURE;
                    }

                    _subKey.Close();
                }
                else
                {
                    //  Server key is missing.
                    result = ERROR_CODES.FAILURE;
                }
            }
            catch (Exception)
            {
                //  Unauthorized access to registry.
                result = ERROR_CODES.REGISTRY_ACCESS;
            }
            finally
            {
                // Only the root key is closed here; _subKey is closed on the normal path only.
                _rootKey.Close();
                Instance.Locked = false;
            }
            return result;
        }

        /// <summary>
        /// Port and address are assigned before the registry is touched, so they remain changed
        /// even when the save fails or is refused later. VersionMajor is zeroed, and ServerExist
        /// below reloads both version parts from the server.
        /// </summary>
        internal static ERROR_CODES SaveServerToRegistry(Guid serverID, ushort port, string serverIP)
        {
            if (Instance.Locked)
            {
                return ERROR_CODES.CONNECT_SERVER;
            }

            ERROR_CODES result = ERROR_CODES.SUCCESS;
            Instance.Locked = true;
            Instance.VersionMajor = 0;
            Instance.Port = port;
            Instance.ServerIPAddress = serverIP;

            // Opens LocalMachine with the default view, which follows the bitness of the process.
            RegistryKey _rootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default);

            try
            {
                RegistryKey _subKey = _rootKey.OpenSubKey(ResourceStrings.GetString(3779), true);
                //  This statement is required in case the server has been removed or changed
                //  during current session.
                //
                if (Instance.Port == 0 && Instance.ServerIPAddress == "" && _User.UserID != 0)
                {
                    // Passing port 0 and an empty address while a user with OPTIONS_SERVER is
                    // logged on clears the setting: the stored value is deleted and the account is
                    // reset. DeleteValue throws when the value does not exist, and that ends as
                    // REGISTRY_ACCESS.
                    if (_User.AuthorityFlags.HasFlag(AUTHORITY_FLAGS.OPTIONS_SERVER) == true)
                    {
                        if (_subKey != null)
                        {
                            _subKey.DeleteValue(ResourceStrings.GetString(3865));
                            _subKey.Close();
                        }
                        _User.ResetAccount();
                        Instance.Locked = false;
                        return ERROR_CODES.SUCCESS;
                    }
                }
                // Creates the key when it is missing so that the first save can succeed.
                if (_subKey == null)
                {
                    _subKey = _rootKey.CreateSubKey(ResourceStrings.GetString(3779));
                }

                // Writes only when the new settings are complete and the server answers an
                // open-session request; otherwise nothing is stored and the result is
                // CONNECT_SERVER.
                if (HasServerConfigured())
                {
                    if (ServerExist())
                    {
                        // ASCII uses one byte per character, so the byte count equals the string
                        // length. Non-ASCII characters are stored as '?'.
                        uint _length = (uint)Encoding.ASCII.GetByteCount(Instance.ServerIPAddress);
                        List<byte> lb = new List<byte>();

                        lb.AddRange(BitConverter.GetBytes(Instance.VersionMajor));
                        lb.AddRange(BitConverter.GetBytes(Instance.VersionMinor));
                        lb.AddRange(BitConverter.GetBytes(Instance.Port));
                        lb.AddRange(BitConverter.GetBytes(_length));
                        lb.AddRange(Encoding.ASCII.GetBytes(Instance.ServerIPAddress));
                        _length = (uint)Encoding.ASCII.GetByteCount(Instance.ServerName);
                        lb.AddRange(BitConverter.GetBytes(_length));
                        lb.AddRange(Encoding.ASCII.GetBytes(Instance.ServerName));
                        // The CRC of every byte so far is appended, which is what
                        // LoadServerFromRegistry checks against the last four bytes.
                        lb.AddRange(ByteConverter.CalculateCrc(lb.ToArray()));

                        _subKey.SetValue(ResourceStrings.GetString(3865), lb.ToArray(), RegistryValueKind.Binary);
                        _subKey.Close();
                        return result;
                    }
                }
                // Also reached when port 0 and an empty address are given without a logged-on user
                // holding OPTIONS_SERVER.
                _subKey.Close();
                return ERROR_CODES.CONNECT_SERVER;
            }
            catch (Exception)
            {
                // Any exception, including a missing value in DeleteValue, is reported as
                // REGISTRY_ACCESS.
                result = ERROR_CODES.REGISTRY_ACCESS;
            }
            finally
            {
                _rootKey.Close();
                Instance.Locked = false;
            }
            return result;
        }

        /// <summary>
        /// Opens a new connection for each call and sends, as separate writes: the ASCII id string,
        /// [u16 cmd], [u32 total], [u16 machine-name byte count], the machine name in UTF-16, then
        /// the request when it is longer than one byte. The total is length + name bytes + 2. For a
        /// machine name of 4 characters and length 0, the total is 0 + 8 + 2 = 10.
        /// </summary>
        static bool OpenSession(ushort cmd, ushort length, byte[] request)
        {
            //  Connect to server.
            try
            {
                // IPAddress.Parse accepts only a literal address, so a host name or an empty
                // string throws and the outer catch returns false. The socket is created for IPv4.
                IPEndPoint _ep = new IPEndPoint(IPAddress.Parse(Instance.ServerIPAddress), Instance.Port);

                // We have to define a Socket to contain the actual socket connection.
                Socket _socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                try
                {
                    _socket.Connect(_ep);
                    Thread.Sleep(5);

                    // Fixed receive buffer; a reply longer than 8192 bytes is cut short.
                    byte[] s_buffer = new byte[8192];

                    string id = ResourceStrings.GetString(3886);
                    string _mn = System.Environment.MachineName;
                    // Despite its name, _port holds the machine name's UTF-16 byte count.
                    ushort _port = (ushort)(_mn.Length * 2);
                    byte[] _bmn = new byte[_mn.Length * 2];

                    // BlockCopy copies the raw UTF-16 code units of the char array.
                    Buffer.BlockCopy(_mn.ToCharArray(), 0, _bmn, 0, _mn.Length * 2);

                    uint usLength = (uint)length + _port + 2;

                    List<byte> lb = new List<byte>();

                    //------------------------------------------------------------------------
                    //  Write
                    //
                    lb.AddRange(Encoding.ASCII.GetBytes(id));

                    //  Write -- Failure.
                    if (_socket.Send(lb.ToArray()) == 0)
                    { return false; }

                    //  Remove previous values.
                    lb.RemoveRange(0, lb.Count);

                    // Each part is sent on its own; Send returning 0 ends the request with false.
                    lb.AddRange(BitConverter.GetBytes(cmd));

                    if (0 == _socket.Send(lb.ToArray()))
                    { return false; }

                    lb.RemoveRange(0, lb.Count);
                    lb.AddRange(BitConverter.GetBytes(usLength));

                    if (0 == _socket.Send(lb.ToArray()))
                    { return false; }

                    lb.RemoveRange(0, lb.Count);
                    lb.AddRange(BitConverter.GetBytes(_port));

                    if (0 == _socket.Send(lb.ToArray()))
                    { return false; }

                    lb.RemoveRange(0, lb.Count);
                    lb.AddRange(_bmn);

                    if (0 == _socket.Send(lb.ToArray()))
                    { return false; }

                    // A request of one byte or less is not sent, which is how ServerExist's
                    // one-byte placeholder yields a request with no payload.
                    if (request.Length > 1)
                    {
                        lb.RemoveRange(0, lb.Count);
                        lb.AddRange(request);

                        if (_socket.Send(lb.ToArray()) == 0)
                        { return false; }
                    }
                    // Shutting down the send side tells the server that the request is complete
                    // before any reply is read.
                    _socket.Shutdown(SocketShutdown.Send);
                    //  Wait for server to process our request prior to sending a response.
                    System.Threading.Thread.Sleep(50);

                    // When the address matches one particular resource string, the client waits a
                    // further 250 ms before reading.
                    if (Instance.ServerIPAddress.CompareTo(ResourceStrings.GetString(3911)) == 0)
                    {
                        //  Allow extra time for server to process our request
                        //  prior to sending a response.
                        System.Threading.Thread.Sleep(250);
                    }

                    // One receive, then at most three more until the expected size is reached. The
                    // open-session reply is a fixed 22 bytes; other replies are read toward the
                    // full 8192. If the first read gives 10 bytes of a 22-byte reply, the next
                    // read asks for up to 8182 more. A read returning 0 still uses up a retry.
                    int _bytes = _socket.Receive(s_buffer);

                    ushort retries = 3;
                    int size = (cmd == CMD_OPEN_SESSION ? 22 : 8192);
                    while (_bytes < size && retries > 0)
                    {
                        _bytes += _socket.Receive(s_buffer, _bytes, 8192 - _bytes, SocketFlags.None);
                        retries--;
                    }
                    _socket.Shutdown(SocketShutdown.Receive);
 
                    _socket.Close();

                    // An empty reply fails before any parser runs.
                    if (_bytes == 0)
                    { return false; }

                    // The copy is exactly as long as the reply. Parsers index it at fixed offsets,
                    // so a short reply throws inside this try and ends as false.
                    byte[] handler = new byte[_bytes];

                    Buffer.BlockCopy(s_buffer, 0, handler, 0, _bytes);

                    //------------------------------------------------------------------------
                    //  Read
                    //
                    switch (cmd)
                    {
                        // The parser is chosen by the command that was sent, not by the code in
                        // the reply; each parser then checks that code itself.
                        case CMD_OPEN_SESSION:
                            return ProcessOpenSession(handler);

                        case CMD_USER_LOG_ON:
                            return ProcessUserLogOn(handler);

                        case CMD_GET_DIGITAL_SIGNATURES:
                            return ProcessUserGetDigitalSignatures(handler);

                        case CMD_USER_LOG_OFF:
                            return ProcessUserLogOff(handler);

                        case CMD_CHANGE_PASSWORD:
                            return ProcessUserUpdatePassword(handler);

                        case CMD_ADD_DIGITAL_SIGNATURE:
                            return ProcessUserAddSignature(handler);

                        case CMD_UPDATE_USER:
                            return ProcessUpdateUser(handler);

                        case CMD_REGISTER_USER:
                            return ProcessRegisterUser(handler);

                        case CMD_UPDATE_USER_NAME:
                            return ProcessUpdateUserName(handler);


                        // A command with no parser here, such as a reserved code, returns false
                        // even when a reply arrived.
                        default:
                            return false;
                    }
                }
                catch (ArgumentNullException e)
                {
                    // Each exception message is kept in a local and discarded, so callers only
                    // ever see false.
                    string _an = e.Message;

                    return false;
                }
                catch (SocketException e)
                {
                    string _se = e.Message;

                    return false;
                }
                catch (Exception e)
                {
                    string _ex = e.Message;
                    return false;
                }
            }
            catch (Exception e)
            {
                // Catches failures from building the endpoint or the socket, which happen before
                // the inner try.
                string eX = e.Message;
                return false;
            }
        }


        /// <summary>
        /// The request holds a single byte, so OpenSession sends only the header. The result is
        /// true only when the 22-byte reply passes ProcessOpenSession.
        /// </summary>
        static bool ServerExist()
        {
            byte[] request = new byte[1];
            return OpenSession(CMD_OPEN_SESSION, 0, request);
        }

        /// <summary>
        /// Request: [byte name bytes][name UTF-16][byte password bytes][password UTF-16]. For "ab"
        /// and "xyz" that is 1+4+1+6 = 12 bytes. No server check is made here; with no address set,
        /// OpenSession fails and the result is USER_NOT_LOGGEDON.
        /// </summary>
        internal static ERROR_CODES LogOn(ref UserAccount user, string username, string password)
        {
            Instance.Locked = true;

            // Each length is cast to byte, so names and passwords of up to 127 characters keep
            // their true byte count.
            byte len_usr = (byte)(username.Length * 2);
            byte len_psw = (byte)(password.Length * 2);
            byte[] request = new byte[len_usr + len_psw + 2];
            request[0] = len_usr;

            Buffer.BlockCopy(username.ToCharArray(), 0, request, 1, username.Length * 2);
            request[len_usr + 1] = len_psw;

            Buffer.BlockCopy(password.ToCharArray(), 0, request, len_usr + 2, password.Length * 2);

            // The length passed is 0, so the header total counts only the machine name and 2,
            // although the 12-byte example request is still sent after it.
            if (false == OpenSession(CMD_USER_LOG_ON, 0, request))
            {
                Instance.Locked = false;
                return ERROR_CODES.USER_NOT_LOGGEDON;
            }

            Instance.Locked = false;
            // Copies each field from the shared _User into the caller's account; signatures go
            // into a new list so the caller's list is separate from _User's.
            user.AccountFlags = _User.AccountFlags;
            user.AuthorityFlags = _User.AuthorityFlags;
            user.Description = _User.Description;
            user.Email = _User.Email;
            user.FullName = _User.FullName;
            user.Issuer = _User.Issuer;
            user.MinPasswordChars = _User.MinPasswordChars;
            user.MinPasswordDigits = _User.MinPasswordDigits;
            user.Password = _User.Password;
            user.SessionTimeout = _User.SessionTimeout;
            user.SignatureCharCount = _User.SignatureCharCount;
            user.SizeInBytes = _User.SizeInBytes;
            user.UserID = _User.UserID;
            user.UserName = _User.UserName;
            user.signatures = new List<string>(_User.signatures);

            // The account is copied before these checks, so a locked or expired account still
            // returns its data while LoggedOn stays unchanged.
            if (user.AccountFlags.HasFlag(ACCOUNT_FLAGS.ACCOUNT_LOCKED))
            {
                return ERROR_CODES.USER_ACCOUNT_LOCKED;
            }
            if (user.AccountFlags.HasFlag(ACCOUNT_FLAGS.PASSWORD_EXPIRED))
            {
                return ERROR_CODES.USE_EXPIRED;
            }

            // UserSession is marked logged on only when neither the lock flag nor the expiry flag
            // is set.
            UserSession.Instance.LoggedOn = true;
            UserSession.Instance.Authority = user.AuthorityFlags;
            return ERROR_CODES.SUCCESS;
        }

        /// <summary>
        /// Unlike LogOn, the prefix byte holds the character count: "ab" gives [2] followed by 4
        /// bytes.
        /// </summary>
        internal static ERROR_CODES LogOff(string username)
        {
            Instance.Locked = true;

            List<byte> lb = new List<byte>();
            byte len_usr = (byte)username.Length;
            lb.Add(len_usr);
            lb.AddRange(Encoding.Unicode.GetBytes(username));

            ERROR_CODES result = ERROR_CODES.SUCCESS;

            if (!OpenSession(CMD_USER_LOG_OFF, (ushort)lb.Count, lb.ToArray()))
            {
                result = ERROR_CODES.CONNECT_SERVER;
            }

            // Local log-off state is cleared whether or not the server replied, so a failed call
            // still logs out locally.
            _User.ResetAccount();
            UserSession.Instance.LoggedOn = false;
            UserSession.Instance.Authority = AUTHORITY_FLAGS.NONE;
            Instance.Locked = false;

            return result;
        }

        /// <summary>
        /// Payload: the fixed account block from loadUserAccount, then [byte password
        /// bytes][password UTF-16]. The stored password in _User changes only after the server
        /// accepts the request, and only when _User has an ID and a name.
        /// </summary>
        internal static ERROR_CODES ChangePassword(UserAccount user, string password)
        {
            Instance.Locked = true;
            // Cast to byte, as in LogOn, so passwords of up to 127 characters keep their true byte
            // count.
            byte len = (byte)(password.Length * 2);

            List<byte> lb = new List<byte>();

            //Loading 2272 Bytes
            loadUserAccount(ref lb, user);

            lb.Add(len);
            lb.AddRange(Encoding.Unicode.GetBytes(password));


            if (!OpenSession(CMD_CHANGE_PASSWORD, (ushort)lb.Count, lb.ToArray()))
            {
                Instance.Locked = false;
                return ERROR_CODES.USER_NOT_LOGGEDON;
            }
            if (_User.UserID > 0)
            {
                if (_User.UserName != string.Empty)
                {
                    _User.Password = password;
                }
            }
            Instance.Locked = false;
            return ERROR_CODES.SUCCESS;
        }

        /// <summary>
        /// With no server configured this returns SUCCESS without sending anything. Payload: [u16
        /// id chars][id UTF-16][u16 password chars][password UTF-16][u16 comment chars][comment
        /// UTF-16][signature block][byte printer flag]. The prefixes hold character counts, not
        /// byte counts.
        /// </summary>
        internal static ERROR_CODES SubmitSignature(DigitalSignature dSignature, string userComment,
            string userID, string pw_User, bool defPrinter)
        {
            if (!HasServerConfigured())
            {
                return ERROR_CODES.SUCCESS;
            }

            Instance.Locked = true;
            List<byte> request = new List<byte>();

            // Cast to ushort; an empty user ID writes only the zero prefix.
            ushort len = (ushort)userID.Length;
            request.AddRange(BitConverter.GetBytes(len));
            if (len > 0)
            {
                request.AddRange(Encoding.Unicode.GetBytes(userID));
            }

            len = (ushort)pw_User.Length;
            request.AddRange(BitConverter.GetBytes(len));
            if (len > 0)
            {
                request.AddRange(Encoding.Unicode.GetBytes(pw_User));
            }

            //  Writing 2 bytes representing <userComment.Length> in the message.
            len = (ushort)userComment.Length;
            request.AddRange(BitConverter.GetBytes(len));
            //  Writing 'userComment' in the message.
            request.AddRange(Encoding.Unicode.GetBytes(userComment));

            byte[] sg = DigForSignature(dSignature);
            request.AddRange(sg);

            request.Add((byte)(defPrinter ? 1 : 0));

            // The declared length is built from the comment and fixed sizes only. A 10-character
            // comment gives 20 + 3 + 2724 = 2747.
            ushort siz = (ushort)(userComment.Length * 2 + 3 + 2724);

            if (false == OpenSession(CMD_ADD_DIGITAL_SIGNATURE, siz, request.ToArray()))
            {
                Instance.Locked = false;
                return ERROR_CODES.USER_NOT_LOGGEDON;
            }

            Instance.Locked = false;
            return ERROR_CODES.SUCCESS;
        }

        /// <summary>
        /// With no server configured this returns SUCCESS without sending. It sends the current
        /// _User name, the user data and the password, each preceded by a u16 UTF-16 byte count, so
        /// "bob" is prefixed with 6. It relies on _User having been filled by LogOn.
        /// </summary>
        internal static ERROR_CODES UpdateUser(string userData, string pw_User)
        {
            if (HasServerConfigured() == false)
            {
                return ERROR_CODES.SUCCESS;
            }
            Instance.Locked = true;

            List<byte> request = new List<byte>();

            // The name's byte count is cast to ushort before it is written.
            request.AddRange(BitConverter.GetBytes((ushort)Encoding.Unicode.GetByteCount(_User.UserName)));

            request.AddRange(Encoding.Unicode.GetBytes(_User.UserName));

            request.AddRange(BitConverter.GetBytes((ushort)Encoding.Unicode.GetByteCount(userData)));

            if (userData != string.Empty)
            {
                request.AddRange(Encoding.Unicode.GetBytes(userData));
            }

            request.AddRange(BitConverter.GetBytes((ushort)Encoding.Unicode.GetByteCount(pw_User)));

            if (pw_User != string.Empty)
            {
                request.AddRange(Encoding.Unicode.GetBytes(pw_User));
            }

            if (false == OpenSession(CMD_UPDATE_USER, (ushort)request.Count, request.ToArray()))
            {
                Instance.Locked = false;
                return ERROR_CODES.USER_NOT_LOGGEDON;
            }

            Instance.Locked = false;
            return ERROR_CODES.SUCCESS;
        }

        /// <summary>
        /// Builds the same three-field layout as UpdateUser, with byte-count prefixes, but sends it
        /// as a registration command.
        /// </summary>
        internal static ERROR_CODES RegisterUser(string userData, string pw_User)
        {
            if (HasServerConfigured() == false)
            {
                return ERROR_CODES.SUCCESS;
            }
            Instance.Locked = true;

            List<byte> request = new List<byte>();

            request.AddRange(BitConverter.GetBytes((ushort)Encoding.Unicode.GetByteCount(_User.UserName)));

            request.AddRange(Encoding.Unicode.GetBytes(_User.UserName));

            request.AddRange(BitConverter.GetBytes((ushort)Encoding.Unicode.GetByteCount(userData)));

            if (userData != string.Empty)
            {
                request.AddRange(Encoding.Unicode.GetBytes(userData));
            }

            ushort cb = (ushort)Encoding.Unicode.GetByteCount(pw_User);

            request.AddRange(BitConverter.GetBytes(cb));

            if (pw_User != string.Empty)
            {
                request.AddRange(Encoding.Unicode.GetBytes(pw_User));
            }
            if (false == OpenSession(CMD_REGISTER_USER, (ushort)request.Count, request.ToArray()))
            {
                Instance.Locked = false;
                return ERROR_CODES.USER_NOT_LOGGEDON;
            }

            Instance.Locked = false;
            return ERROR_CODES.SUCCESS;
        }

        /// <summary>
        /// Sends the current name and the new name, each preceded by a u16 character count. Only
        /// the current name has non-ASCII characters removed, so "Zoë" is sent as "Zo" with a
        /// prefix of 2 and 4 bytes.
        /// </summary>
        internal static ERROR_CODES UpdateUserName(string newName)
        {
            if (HasServerConfigured() == false)
            {
                return ERROR_CODES.SUCCESS;
            }
            Instance.Locked = true;

            List<byte> request = new List<byte>();

            //  This string may need to be trimmed under ANSI, where some code pages
            //  support a two-byte character that is translated to multiple
            //  visible characters.
            string trimValue = Regex.Replace(_User.UserName, @"[^\u0000-\u007F]", string.Empty);
            // The prefix is taken after stripping, so it matches the characters actually sent.
            int iLength = trimValue.Length;

            request.AddRange(BitConverter.GetBytes((ushort)iLength));
            request.AddRange(Encoding.Unicode.GetBytes(trimValue));

            // The new name is sent as given, without any stripping.
            iLength = newName.Length;
            request.AddRange(BitConverter.GetBytes((ushort)iLength));
            request.AddRange(Encoding.Unicode.GetBytes(newName));

            if (false == OpenSession(CMD_UPDATE_USER_NAME, (ushort)request.Count, request.ToArray()))
            {
                Instance.Locked = false;
                return ERROR_CODES.USER_NOT_LOGGEDON;
            }

            Instance.Locked = false;
            return ERROR_CODES.SUCCESS;
        }

        /// <summary> Server access </summary>
        static bool ProcessOpenSession(byte[] handler)
        {
            // Expected reply: [12-byte id][u16 code][u32 length = 4][u16 major][u16 minor], 22
            // bytes in all. The id must equal the same resource string that OpenSession sends
            // first.
            byte[] serverID = new byte[12];

            Buffer.BlockCopy(handler, 0, serverID, 0, 12);

            string serverStr = Encoding.ASCII.GetString(serverID);

            if (ResourceStrings.GetString(3886).CompareTo(serverStr) != 0)
            {
                return false;
            }

            // The fixed offsets used here and by every parser below: 12 is the reply code, 14 the
            // length, and 18 the first field after the header.
            if (BitConverter.ToUInt16(handler, 12) != RESPONSE_OPEN_SESSION)
            { return false; }

            // The length must be 4, the size of the two u16 version fields that follow.
            if (BitConverter.ToUInt32(handler, 14) != 4)
            { return false; }

            ushort responseVersion = BitConverter.ToUInt16(handler, 18);

            if (responseVersion > VERSION_MAJOR)
            { return false; }

            ushort responseRevision = BitConverter.ToUInt16(handler, 20);

            if (responseRevision > VERSION_MINOR)
            { return false; }

            Instance.VersionMajor = responseVersion;
            Instance.VersionMinor = responseRevision;

            return true;
        }

        /// <summary>
        /// Reply header: bytes 0–11 hold the id, which is not checked here; 12 the code; 14 a
        /// length that is read but not compared; 18 a u16 status, where 0 means success. The
        /// account block starts at 20.
        /// </summary>
        static bool ProcessUserLogOn(byte[] handler)
        {
            if (BitConverter.ToUInt16(handler, 12) != RESPONSE_USER_LOG_ON)
            { return false; }

            uint tmp = BitConverter.ToUInt32(handler, 14);

            if (BitConverter.ToUInt16(handler, 18) != 0)
            {
                return false;
            }

            // Everything after the 20-byte header is passed on, so LoadStoreret's offsets are
            // relative to the account block.
            byte[] buffer = new byte[handler.Length - 20];

            Buffer.BlockCopy(handler, 20, buffer, 0, handler.Length - 20);

            return LoadStoreret(buffer);

        }

        /// <summary>
        /// Only the reply code and a zero status decide success; the length is read but not used.
        /// </summary>
        static bool ProcessUserLogOff(byte[] handler)
        {
            if (BitConverter.ToUInt16(handler, 12) != RESPONSE_USER_LOG_OFF)
            { return false; }

 
            uint uLen = BitConverter.ToUInt32(handler, 14);

            if (BitConverter.ToUInt16(handler, 18) != 0)
            { return false; }

            return true;
        }

        /// <summary>
        /// Offset 2292 is the 20-byte header plus the 2272-byte account block that the server
        /// returns with the signatures.
        /// </summary>
        static bool ProcessUserGetDigitalSignatures(byte[] handler)
        {
            if (BitConverter.ToUInt16(handler, 12) !=
                RESPONSE_GET_DIGITAL_SIGNATURES)
            { return false; }

            uint uLen = BitConverter.ToUInt32(handler, 14);
            if (BitConverter.ToUInt16(handler, 18) != 0)
            {
                return false;
            }

            //  Signatures are placed after the full user account.
            if (2292 + _User.SignatureCharCount > handler.Length)
            { return false; }

            // Decodes SignatureCharCount minus 3 bytes as UTF-16, splits on NUL characters, drops
            // empty entries, and appends the rest to _User's list. Eight bytes holding "A", NUL,
            // "B", NUL give ["A", "B"]. A count below 3 makes GetString throw, which ends as
            // false.
            string[] ss =
            Encoding.Unicode.GetString(handler, 2292, (int)_User.SignatureCharCount - 3).
            Split(new char[1], StringSplitOptions.RemoveEmptyEntries);

            if (ss.Length != 0)
            {
                _User.signatures.AddRange(ss);
            }
            return true;
        }

        /// <summary>
        /// Success means the rename reply code and a zero status at 18; no other data is read.
        /// </summary>
        static bool ProcessUpdateUserName(byte[] handler)
        {
            if (BitConverter.ToUInt16(handler, 12) !=
                RESPONSE_UPDATE_USER_NAME)
            { return false; }

            uint uLen = BitConverter.ToUInt32(handler, 14);
            if (BitConverter.ToUInt16(handler, 18) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Accepts only the update-user reply code together with a zero status.
        /// </summary>
        static bool ProcessUpdateUser(byte[] handler)
        {
            if (BitConverter.ToUInt16(handler, 12) !=
                RESPONSE_UPDATE_USER)
            { return false; }

            uint uLen = BitConverter.ToUInt32(handler, 14);
            if (BitConverter.ToUInt16(handler, 18) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// The signature submission counts as accepted when the code matches and the status word is
        /// 0.
        /// </summary>
        static bool ProcessUserAddSignature(byte[] handler)
        {
            if (BitConverter.ToUInt16(handler, 12) !=
                RESPONSE_ADD_DIGITAL_SIGNATURE)
            { return false; }

            uint uLen = BitConverter.ToUInt32(handler, 14);
            if (BitConverter.ToUInt16(handler, 18) != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// A password change succeeds only on the change-password reply code with a zero status;
        /// ChangePassword then updates the local copy.
        /// </summary>
        static bool ProcessUserUpdatePassword(byte[] handler)
        {
            if (BitConverter.ToUInt16(handler, 12) != RESPONSE_CHANGE_PASSWORD)
            { return false; }
            uint uLen = BitConverter.ToUInt32(handler, 14);
            if (BitConverter.ToUInt16(handler, 18) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A registration is reported as successful only when the register-user code and a zero
        /// status are present.
        /// </summary>
        static bool ProcessRegisterUser(byte[] handler)
        {
            if (BitConverter.ToUInt16(handler, 12) !=
                RESPONSE_REGISTER_USER)
            { return false; }

            uint uLen = BitConverter.ToUInt32(handler, 14);
            if (BitConverter.ToUInt16(handler, 18) != 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the fixed-width account block in the same field order that LoadStoreret reads.
        /// Strings go into zero-padded UTF-16 fields: 128 bytes for the user name, 64 for the
        /// password, and 512 for each of the others. "ann" fills 6 bytes followed by 122 zeros. A
        /// string longer than its field makes BlockCopy throw, and that propagates out of
        /// ChangePassword.
        /// </summary>
        static void loadUserAccount(ref List<byte> request, UserAccount useraccount)
        {
            request.AddRange(BitConverter.GetBytes(useraccount.SizeInBytes));
            request.AddRange(BitConverter.GetBytes((uint)useraccount.AccountFlags));
            request.AddRange(BitConverter.GetBytes(useraccount.UserID));
            request.AddRange(BitConverter.GetBytes(useraccount.MinPasswordChars));
            request.AddRange(BitConverter.GetBytes(useraccount.MinPasswordDigits));
            request.AddRange(BitConverter.GetBytes(useraccount.SessionTimeout));

            // A new zeroed array is made for each field so that padding from a longer earlier
            // value never remains.
            byte[] pA = Enumerable.Repeat((byte)0, 128).ToArray();

            Buffer.BlockCopy(Encoding.Unicode.GetBytes(useraccount.UserName), 0, pA, 0, useraccount.UserName.Length * 2);

            request.AddRange(pA);

            pA = Enumerable.Repeat((byte)0, 512).ToArray();

            Buffer.BlockCopy(Encoding.Unicode.GetBytes(useraccount.FullName), 0, pA, 0, useraccount.FullName.Length * 2);

            request.AddRange(pA);

            pA = Enumerable.Repeat((byte)0, 512).ToArray();

            Buffer.BlockCopy(Encoding.Unicode.GetBytes(useraccount.Description), 0, pA, 0, useraccount.Description.Length * 2);

            request.AddRange(pA);

            pA = Enumerable.Repeat((byte)0, 512).ToArray();

            Buffer.BlockCopy(Encoding.Unicode.GetBytes(useraccount.Email), 0, pA, 0, useraccount.Email.Length * 2);

            request.AddRange(pA);

            byte[] pD = Enumerable.Repeat((byte)0, 64).ToArray();

            Buffer.BlockCopy(Encoding.Unicode.GetBytes(useraccount.Password), 0, pD, 0, useraccount.Password.Length * 2);

            request.AddRange(pD);

            pA = Enumerable.Repeat((byte)0, 512).ToArray();
            Buffer.BlockCopy(Encoding.Unicode.GetBytes(useraccount.Issuer), 0, pA, 0, useraccount.Issuer.Length * 2);
            request.AddRange(pA);
            request.AddRange(BitConverter.GetBytes(useraccount.SignatureCharCount));
            // A fixed 4-byte constant fills the slot at account offset 2264, between
            // SignatureCharCount and AuthorityFlags; LoadStoreret writes a fixed byte into this
            // same slot before echoing an account.
            request.AddRange(BitConverter.GetBytes(3452816845u));
            request.AddRange(BitConverter.GetBytes((uint)useraccount.AuthorityFlags));
        }
        /// <summary>
        /// Builds the signature block sent by SubmitSignature: a size word, flags, user ID,
        /// zero-padded UTF-16 fields (128 bytes for the name and 512 for each of five others), a
        /// timestamp and the time zone. A string longer than its field throws.
        /// </summary>
        static byte[] DigForSignature(DigitalSignature dSgn)
        {
            List<byte> _l = new List<byte>();
            // 2724 is the same figure SubmitSignature adds into the declared length.
            _l.AddRange(BitConverter.GetBytes(2724u));
            _l.AddRange(BitConverter.GetBytes((uint)dSgn.SignatureFlags));
            _l.AddRange(BitConverter.GetBytes(dSgn.UserID));

            byte[] pB = Enumerable.Repeat((byte)0, 128).ToArray();
            Buffer.BlockCopy(Encoding.Unicode.GetBytes(dSgn.UserName), 0, pB, 0, dSgn.UserName.Length * 2);

            _l.AddRange(pB);
            byte[] pA = Enumerable.Repeat((byte)0, 512).ToArray();
            Buffer.BlockCopy(Encoding.Unicode.GetBytes(dSgn.FullName), 0, pA, 0, dSgn.FullName.Length * 2);
            _l.AddRange(pA);
            pA = Enumerable.Repeat((byte)0, 512).ToArray();
            Buffer.BlockCopy(Encoding.Unicode.GetBytes(dSgn.Description), 0, pA, 0, dSgn.Description.Length * 2);
            _l.AddRange(pA);
            pA = Enumerable.Repeat((byte)0, 512).ToArray();
            Buffer.BlockCopy(Encoding.Unicode.GetBytes(dSgn.Email), 0, pA, 0, dSgn.Email.Length * 2);
            _l.AddRange(pA);
            pA = Enumerable.Repeat((byte)0, 512).ToArray();
            Buffer.BlockCopy(Encoding.Unicode.GetBytes(dSgn.Issuer), 0, pA, 0, dSgn.Issuer.Length * 2);
            _l.AddRange(pA);
            pA = Enumerable.Repeat((byte)0, 512).ToArray();
            Buffer.BlockCopy(Encoding.Unicode.GetBytes(dSgn.Signature), 0, pA, 0, dSgn.Signature.Length * 2);
            _l.AddRange(pA);
            // Eight u16 values in SYSTEMTIME order: year, month, day of week (Sunday is 0), day,
            // hour, minute, second, millisecond.
            _l.AddRange(BitConverter.GetBytes((ushort)dSgn.TimeStamp.Year));
            _l.AddRange(BitConverter.GetBytes((ushort)dSgn.TimeStamp.Month));
            _l.AddRange(BitConverter.GetBytes((ushort)dSgn.TimeStamp.DayOfWeek));
            _l.AddRange(BitConverter.GetBytes((ushort)dSgn.TimeStamp.Day));
            _l.AddRange(BitConverter.GetBytes((ushort)dSgn.TimeStamp.Hour));
            _l.AddRange(BitConverter.GetBytes((ushort)dSgn.TimeStamp.Minute));
            _l.AddRange(BitConverter.GetBytes((ushort)dSgn.TimeStamp.Second));
            _l.AddRange(BitConverter.GetBytes((ushort)dSgn.TimeStamp.Millisecond));
            _l.AddRange(BitConverter.GetBytes((long)dSgn.TimeZone));
            return _l.ToArray();
        }

        /// <summary>
        /// Parses the account block into _User at the fixed offsets loadUserAccount writes. Fields
        /// are stored as they are read, so a failure partway leaves _User partly updated, and LogOn
        /// then returns USER_NOT_LOGGEDON without copying anything.
        /// </summary>
        static bool LoadStoreret(byte[] signature)
        {
            int iIndex = 0;

            // Each check stops only when the offset is already past the end; a read that runs off
            // the end throws instead, and OpenSession's catch turns that into false.
            if (iIndex > signature.Length)
            { return false; }
            _User.SizeInBytes = BitConverter.ToUInt32(signature, iIndex);
            iIndex += 4;

            if (iIndex > signature.Length)
            { return false; }
            _User.AccountFlags = (ACCOUNT_FLAGS)BitConverter.ToUInt32(signature, iIndex);
            iIndex += 4;

            if (iIndex > signature.Length)
            { return false; }
            _User.UserID = BitConverter.ToUInt32(signature, iIndex);
            iIndex += 4;

            if (iIndex > signature.Length)
            { return false; }
            _User.MinPasswordChars = BitConverter.ToUInt16(signature, iIndex);
            iIndex += 2;

            if (iIndex > signature.Length)
            { return false; }
            _User.MinPasswordDigits = BitConverter.ToUInt16(signature, iIndex);
            iIndex += 2;

            if (iIndex > signature.Length)
            { return false; }
            _User.SessionTimeout = BitConverter.ToUInt32(signature, iIndex);
            iIndex += 4;

            if (iIndex > signature.Length)
            { return false; }
            // Trailing NUL padding is removed, so a field that is all zeros becomes an empty
            // string.
            _User.UserName = Encoding.Unicode.GetString(signature, iIndex, 128).TrimEnd('\0');
            iIndex += 128;

            if (iIndex > signature.Length)
            { return false; }
            _User.FullName = Encoding.Unicode.GetString(signature, iIndex, 512).TrimEnd('\0');
            iIndex += 512;

            if (iIndex > signature.Length)
            { return false; }
            _User.Description = Encoding.Unicode.GetString(signature, iIndex, 512).TrimEnd('\0');
            iIndex += 512;

            if (iIndex > signature.Length)
            { return false; }
            _User.Email = Encoding.Unicode.GetString(signature, iIndex, 512).TrimEnd('\0');
            iIndex += 512;

            if (iIndex > signature.Length)
            { return false; }
            _User.Password = Encoding.Unicode.GetString(signature, iIndex, 64).TrimEnd('\0');
            iIndex += 64;

            if (iIndex > signature.Length)
            { return false; }
            _User.Issuer = Encoding.Unicode.GetString(signature, iIndex, 512).TrimEnd('\0');
            iIndex += 512;

            if (iIndex > signature.Length)
            { return false; }
            // SignatureCharCount sits at offset 2260. The four bytes after it, at 2264, are
            // skipped.
            _User.SignatureCharCount = BitConverter.ToUInt32(signature, iIndex);

            // AuthorityFlags is taken from the last four bytes of the buffer rather than a fixed
            // offset. For a 2272-byte block that is offset 2268.
            iIndex = signature.Length - 4;
            _User.AuthorityFlags = (AUTHORITY_FLAGS)BitConverter.ToUInt32(signature, iIndex);

            // A reply with user ID 0 and an empty name counts as a failed log-on.
            if (_User.UserID == 0)
            {
                if (_User.UserName == string.Empty)
                {
                    return false;
                }
            }

            // When the account has signatures, the slot at 2264–2267 is overwritten and the whole
            // block is sent back as a get-signatures request on a new connection, because the
            // first socket was closed before parsing. The log-on result then becomes that
            // request's result.
            if (_User.SignatureCharCount > 0 && signature.Length > 2268)
            {
                signature[2264] = signature[2265] = signature[2266] = signature[2267] = 0xCD;

                return OpenSession(CMD_GET_DIGITAL_SIGNATURES, (ushort)signature.Length, signature);
            }
            return true;
        }
        #endregion
    }
}
