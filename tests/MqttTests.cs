/*
 * Integration tests against a live MQTT broker whose address, credentials and SSL flag come from
 * AppSettings. A listening MQTTBL attaches an observer and subscribes to a random topic, and a
 * second MQTTBL publishes to it. The observer's ManualResetEvent lets the test thread wait for
 * delivery. Further tests cover publishing with no broker and reconnecting after the broker drops
 * a connection.
 */
using System;
using System.Configuration;
using System.Threading;
using EventManager.Argumentos;
using EventManager.Interfaces;
using IOTMqtt;
using Xunit;

public class MqttTests
{
    /// <summary>
    /// Called back by MQTTBL on each message. It casts the event args to MensajeMqtt, keeps the
    /// last one and signals Llego.
    /// </summary>
    class Observador : IObserver
    {
        public MensajeMqtt Recibido;
        public readonly ManualResetEvent Llego = new ManualResetEvent(false);
        public void Update(object sender, EventArgs e) { Recibido = (MensajeMqtt)e; Llego.Set(); }
    }

    /// <summary>
    /// Throws NullReferenceException when the setting is missing, because ToString is called on
    /// null.
    /// </summary>
    static string Ajuste(string clave) => ConfigurationManager.AppSettings[clave].ToString();

    // Built as DispensadorBL builds it, from the settings mqttServer, mqttUser, mqttPass, mqttSSL.
    static MQTTBL Nuevo(string clientId = null) => clientId == null
        ? new MQTTBL(Ajuste("mqttServer"), Ajuste("mqttUser"), Ajuste("mqttPass"), Ajuste("mqttSSL"))
        : new MQTTBL(Ajuste("mqttServer"), Ajuste("mqttUser"), Ajuste("mqttPass"), Ajuste("mqttSSL"), clientId);

    /// <summary>
    /// A random 8-character segment keeps tests from receiving each other's messages; the topic
    /// follows the EDS/station/MAC shape.
    /// </summary>
    static string Topic() => "EDS/" + Guid.NewGuid().ToString("N").Substring(0, 8) + "/AABBCCDDEEFF";

    /// <summary>
    /// Attaches the observer before starting to listen, so a message arriving right after the
    /// subscription still has someone to receive it.
    /// </summary>
    static Observador Escuchar(MQTTBL mqtt, string topic)
    {
        var obs = new Observador();
        mqtt.AttachMensajeMqtt(obs);
        mqtt.iniciarEscuchaMensajes(topic);
        return obs;
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void MensajePublicadoLlegaAQuienEscucha(int qos)
    {
        string topic = Topic();
        var obs = Escuchar(Nuevo(), topic);
        var emisor = Nuevo();
        Assert.True(emisor.Conectado());
        // publicar returns an empty string on success; any other text is the error.
        Assert.Equal("", emisor.publicar(topic, "AT+C0;P1;#", qos));
        Assert.True(obs.Llego.WaitOne(10000));
        Assert.Equal(topic, obs.Recibido.topic);
        Assert.Equal("AT+C0;P1;#", obs.Recibido.mensaje);
    }

    [Fact]
    public void SinBrokerPublicarDevuelveError()
    {
        // DispensadorBL's values when the settings are missing.
        var mqtt = new MQTTBL("", "", "", "0");
        Assert.False(mqtt.Conectado());
        Assert.NotEqual("", mqtt.publicar(Topic(), "AT+C2;#", 1));
    }

    [Fact]
    public void TrasPerderLaConexionSeReconectaYSigueEscuchando()
    {
        string topic = Topic(), id = Guid.NewGuid().ToString();
        var escucha = Nuevo(id);
        var obs = Escuchar(escucha, topic);
        var intruso = Nuevo(id); // same client id: the broker drops the first connection
        var emisor = Nuevo();
        // Publishes again every 500 ms, up to 30 times, until the dropped listener has
        // reconnected, resubscribed and received a message.
        for (int i = 0; i < 30 && !obs.Llego.WaitOne(500); i++)
            emisor.publicar(topic, "AT+C6;P1;#", 1);
        // The null-conditional makes a timeout fail this equality instead of throwing.
        Assert.Equal("AT+C6;P1;#", obs.Recibido?.mensaje);
        Assert.True(escucha.Conectado());
        Assert.False(intruso.Conectado());
    }
}
