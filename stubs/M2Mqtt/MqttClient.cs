// Stand-in for the M2Mqtt library (Paho M2Mqtt, namespaces uPLibrary.Networking.M2Mqtt and .Messages), which no package
// registry serves. Only the members 001_IOTMqtt/src/MQTTBL.cs calls, speaking MQTT 3.1.1 over TCP (TLS through SslStream
// when secure) to a broker such as Mosquitto: connect, publish QoS 0-2, subscribe/unsubscribe, incoming PUBLISH, keep-alive,
// ConnectionClosed, and Connect again on the same instance after a close.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt.Messages
{
    public class MqttMsgPublishEventArgs : EventArgs
    {
        /// <summary>
        /// Carries only the topic and payload, whereas M2Mqtt's publish event arguments also give
        /// the QoS level and the retain and duplicate flags.
        /// </summary>
        public MqttMsgPublishEventArgs(string topic, byte[] message) { Topic = topic; Message = message; }
        public string Topic { get; }
        public byte[] Message { get; }
    }

    /// <summary>
    /// Empty in this stub, whereas M2Mqtt's version carries the message id of the acknowledged
    /// UNSUBSCRIBE.
    /// </summary>
    public class MqttMsgUnsubscribedEventArgs : EventArgs
    {
    }
}

namespace uPLibrary.Networking.M2Mqtt
{
    /// <summary>
    /// Only TLS 1.2 exists here, while M2Mqtt's enum also offers None and older protocols.
    /// </summary>
    public enum MqttSslProtocols { TLSv1_2 }

    public class MqttClient
    {
        public delegate void MqttMsgPublishEventHandler(object sender, MqttMsgPublishEventArgs e);
        public delegate void MqttMsgUnsubscribedEventHandler(object sender, MqttMsgUnsubscribedEventArgs e);
        public delegate void ConnectionClosedEventHandler(object sender, EventArgs e);
        public event MqttMsgPublishEventHandler MqttMsgPublishReceived;
        public event MqttMsgUnsubscribedEventHandler MqttMsgUnsubscribed;
        public event ConnectionClosedEventHandler ConnectionClosed;

        const int Timeout = 10000;
        readonly string host;
        readonly int port;
        readonly bool secure;
        readonly X509Certificate clientCert;
        readonly object writeLock = new object();
        readonly Dictionary<ushort, ManualResetEvent> acks = new Dictionary<ushort, ManualResetEvent>();
        Task eventos = Task.CompletedTask;
        TcpClient tcp;
        Stream stream;
        ushort lastId;
        int lastReceived;
        volatile bool connected;

        public bool IsConnected => connected;

        public MqttClient(string brokerHostName) : this(brokerHostName, 1883, false, null, null, MqttSslProtocols.TLSv1_2) { }

        /// <summary>
        /// caCert and sslProtocol are ignored here. SslStream checks the server certificate against
        /// the system's trusted roots, and TLS 1.2 is always used, whereas M2Mqtt validates the
        /// server against the given CA certificate.
        /// </summary>
        public MqttClient(string brokerHostName, int brokerPort, bool secure, X509Certificate caCert, X509Certificate clientCert, MqttSslProtocols sslProtocol)
        {
            host = brokerHostName; port = brokerPort; this.secure = secure; this.clientCert = clientCert;
        }

        public byte Connect(string clientId, string username, string password)
        {
            return Connect(clientId, username, password, false, 0, false, null, null, true, 60);
        }

        public byte Connect(string clientId, string username, string password, bool willRetain, byte willQosLevel, bool willFlag,
            string willTopic, string willMessage, bool cleanSession, ushort keepAlivePeriod)
        {
            Cerrar(stream, false);
            var t = new TcpClient(host, port) { NoDelay = true, ReceiveTimeout = Timeout };
            Stream s = t.GetStream();
            try
            {
                if (secure)
                {
                    var ssl = new SslStream(s, false);
                    ssl.AuthenticateAsClient(host, clientCert == null ? null : new X509CertificateCollection { clientCert }, SslProtocols.Tls12, false);
                    s = ssl;
                }
                bool user = !string.IsNullOrEmpty(username);
                int flags = (cleanSession ? 0x02 : 0) | (user ? 0x80 : 0) | (user && password != null ? 0x40 : 0)
                    | (willFlag ? 0x04 | (willQosLevel & 3) << 3 | (willRetain ? 0x20 : 0) : 0); // will QoS only with a will (Mosquitto)
                var body = new MemoryStream();
                Escribir(body, Str("MQTT"), new byte[] { 4, (byte)flags }, U16(keepAlivePeriod), Str(clientId));
                if (willFlag) Escribir(body, Str(willTopic), Str(willMessage));
                if (user) Escribir(body, Str(username));
                if (user && password != null) Escribir(body, Str(password));
                byte[] p = Paquete(0x10, body.ToArray());
                s.Write(p, 0, p.Length);
                byte tipo; byte[] r = Leer(s, out tipo);
                if (tipo != 0x20 || r.Length < 2) throw new IOException("MQTT: respuesta inesperada al CONNECT");
                if (r[1] != 0) { s.Dispose(); t.Close(); return r[1]; }
            }
            catch (Exception) { s.Dispose(); t.Close(); throw; }
            t.ReceiveTimeout = 0;
            tcp = t; stream = s; lastReceived = Environment.TickCount; connected = true;
            Hilo(() => Lector(s));
            if (keepAlivePeriod > 0) Hilo(() => KeepAlive(s, keepAlivePeriod * 1000));
            return 0;
        }

        /// <summary>
        /// For QoS 1 or 2 this stub blocks until PUBACK or PUBCOMP arrives and throws IOException
        /// after 10 seconds. M2Mqtt instead queues the message, returns at once and reports
        /// delivery through its MqttMsgPublished event.
        /// </summary>
        public ushort Publish(string topic, byte[] message, byte qosLevel, bool retain)
        {
            ushort id = qosLevel > 0 ? NuevoId() : (ushort)0;
            byte[] body = Unir(Str(topic), id > 0 ? U16(id) : new byte[0], message);
            Enviar(Paquete((byte)(0x30 | qosLevel << 1 | (retain ? 1 : 0)), body), id);
            return id;
        }

        /// <summary>
        /// This stub also waits for the SUBACK, instead of returning at once and raising
        /// MqttMsgSubscribed as M2Mqtt does, and the granted QoS levels are not reported.
        /// </summary>
        public ushort Subscribe(string[] topics, byte[] qosLevels)
        {
            ushort id = NuevoId();
            var body = new MemoryStream();
            Escribir(body, U16(id));
            for (int i = 0; i < topics.Length; i++) Escribir(body, Str(topics[i]), new[] { qosLevels[i] });
            Enviar(Paquete(0x82, body.ToArray()), id);
            return id;
        }

        public ushort Unsubscribe(string[] topics)
        {
            ushort id = NuevoId();
            var body = new MemoryStream();
            Escribir(body, U16(id));
            foreach (string topic in topics) Escribir(body, Str(topic));
            Enviar(Paquete(0xA2, body.ToArray()), id);
            return id;
        }

        public void Disconnect()
        {
            Stream s = stream;
            try { Enviar(new byte[] { 0xE0, 0 }, 0); } finally { Cerrar(s, false); }
        }

        // Writes a packet; with an id, waits for the broker's ack (PUBACK, PUBCOMP, SUBACK or UNSUBACK).
        void Enviar(byte[] paquete, ushort id)
        {
            Stream s = stream;
            if (!connected || s == null) throw new IOException("MQTT: cliente no conectado");
            var ack = new ManualResetEvent(false);
            if (id > 0) lock (acks) acks[id] = ack;
            try
            {
                Mandar(s, paquete);
                if (id > 0 && (!ack.WaitOne(Timeout) || !connected)) throw new IOException("MQTT: el broker no confirmó el mensaje " + id);
            }
            finally { lock (acks) acks.Remove(id); }
        }

        // Events are raised one after another off the reader thread (as M2Mqtt does), so a handler may publish and wait for its ack.
        void Evento(Action a) { lock (acks) eventos = eventos.ContinueWith(_ => a()); }

        void Lector(Stream s)
        {
            try
            {
                while (true)
                {
                    byte tipo; byte[] b = Leer(s, out tipo);
                    lastReceived = Environment.TickCount;
                    int n = tipo >> 4;
                    ushort id = b.Length >= 2 ? (ushort)(b[0] << 8 | b[1]) : (ushort)0;
                    if (n == 3)
                    {
                        int qos = tipo >> 1 & 3, largo = b[0] << 8 | b[1], pos = 2 + largo + (qos > 0 ? 2 : 0);
                        string topic = Encoding.UTF8.GetString(b, 2, largo);
                        if (qos > 0) id = (ushort)(b[2 + largo] << 8 | b[3 + largo]);
                        byte[] msg = new byte[b.Length - pos];
                        Array.Copy(b, pos, msg, 0, msg.Length);
                        if (qos > 0) Mandar(s, qos == 1 ? new byte[] { 0x40, 2 } : new byte[] { 0x50, 2 }, U16(id));
                        Evento(() => MqttMsgPublishReceived?.Invoke(this, new MqttMsgPublishEventArgs(topic, msg)));
                    }
                    else if (n == 5) Mandar(s, new byte[] { 0x62, 2 }, U16(id)); // PUBREC -> PUBREL
                    else if (n == 6) Mandar(s, new byte[] { 0x70, 2 }, U16(id)); // PUBREL -> PUBCOMP
                    else if (n == 4 || n == 7 || n == 9 || n == 11)
                    {
                        lock (acks) if (acks.TryGetValue(id, out var ack)) ack.Set();
                        if (n == 11) Evento(() => MqttMsgUnsubscribed?.Invoke(this, new MqttMsgUnsubscribedEventArgs()));
                    }
                }
            }
            catch (Exception) { Cerrar(s, true); }
        }

        void KeepAlive(Stream s, int ms)
        {
            while (s == stream && connected)
            {
                Thread.Sleep(ms / 2);
                if (s != stream) return;
                if (Environment.TickCount - lastReceived > ms * 3 / 2) { Cerrar(s, true); return; }
                try { Mandar(s, new byte[] { 0xC0, 0 }); } catch (Exception) { Cerrar(s, true); return; }
            }
        }

        // Closes connection s if it is still the current one; ConnectionClosed is raised on the event thread, after every lock.
        void Cerrar(Stream s, bool avisar)
        {
            TcpClient t;
            lock (writeLock)
            {
                if (s == null || s != stream) return;
                t = tcp; stream = null; tcp = null; connected = false;
            }
            try { s.Dispose(); t.Close(); } catch (Exception) { }
            lock (acks) foreach (var ack in acks.Values) ack.Set();
            if (avisar) Evento(() => ConnectionClosed?.Invoke(this, EventArgs.Empty));
        }

        ushort NuevoId() { lock (acks) { if (++lastId == 0) lastId = 1; return lastId; } }

        void Mandar(Stream s, params byte[][] partes)
        {
            byte[] p = Unir(partes);
            lock (writeLock) s.Write(p, 0, p.Length);
        }

        static byte[] Leer(Stream s, out byte tipo)
        {
            int h = s.ReadByte(), largo = 0, mult = 1, c;
            if (h < 0) throw new EndOfStreamException();
            do { c = s.ReadByte(); if (c < 0) throw new EndOfStreamException(); largo += (c & 127) * mult; mult *= 128; } while ((c & 128) != 0);
            byte[] b = new byte[largo];
            for (int leido = 0, r; leido < largo; leido += r)
                if ((r = s.Read(b, leido, largo - leido)) <= 0) throw new EndOfStreamException();
            tipo = (byte)h;
            return b;
        }

        static byte[] Paquete(byte tipo, byte[] body)
        {
            var p = new MemoryStream();
            p.WriteByte(tipo);
            int largo = body.Length;
            do { byte c = (byte)(largo % 128); largo /= 128; p.WriteByte((byte)(largo > 0 ? c | 128 : c)); } while (largo > 0);
            p.Write(body, 0, body.Length);
            return p.ToArray();
        }

        static void Escribir(MemoryStream m, params byte[][] partes) { foreach (byte[] p in partes) m.Write(p, 0, p.Length); }
        static byte[] Unir(params byte[][] partes) { var m = new MemoryStream(); Escribir(m, partes); return m.ToArray(); }
        static byte[] U16(int v) => new[] { (byte)(v >> 8), (byte)v };
        static byte[] Str(string s) { byte[] b = Encoding.UTF8.GetBytes(s ?? ""); return Unir(U16(b.Length), b); }
        static void Hilo(ThreadStart f) => new Thread(f) { IsBackground = true }.Start();
    }
}
