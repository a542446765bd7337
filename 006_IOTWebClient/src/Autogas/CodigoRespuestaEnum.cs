/*
 * Maps twenty-four response members to two-character code strings held in DescriptionAttribute,
 * running from AutorizacionOk at 0 through DineroMes at 23 with no gaps in the numbering.
 */
namespace IOTWebClient.Autogas
{
    using System.ComponentModel;

    public enum CodigoRespuestaEnum
    {
        /// <summary>
        /// Each Description is the member's integer value padded to two digits. For example,
        /// AutorizacionOk (0) carries "00" and VehiculoKm (10) carries "10". The text and the
        /// number therefore stay in step only when both are written together.
        /// </summary>
        [Description("00")]
        AutorizacionOk = 0,
        [Description("01")]
        VehiculoSerial = 1,
        [Description("02")]
        EstacionExiste = 2,
        [Description("03")]
        EmpresaExiste = 3,
        [Description("04")]
        CuentaExiste = 4,
        [Description("05")]
        CuentaBloqueo = 5,
        [Description("06")]
        CuentaFechaVigencia = 6,
        [Description("07")]
        VehiculoExiste = 7,
        [Description("08")]
        VehiculoBloqueo = 8,
        [Description("09")]
        VehiculoMapa = 9,
        [Description("10")]
        VehiculoKm = 10,
        [Description("11")]
        VehiculoRangoKm = 11,
        [Description("12")]
        VehiculoVisitaDia = 12,
        [Description("13")]
        VehiculoVisitaSem = 13,
        [Description("14")]
        VehiculoVisitaMes = 14,
        [Description("15")]
        VehiculoModoControlDia = 15,
        [Description("16")]
        VehiculoModoControlSem = 16,
        [Description("17")]
        VehiculoModoControlMes = 17,
        [Description("18")]
        VehiculoProducto = 18,
        [Description("19")]
        VehiculoCupo = 19,
        [Description("20")]
        VehiculoTanqueando = 20,
        /// <summary>
        /// The three Dinero members follow the same day, week, month order as the Visita and
        /// ModoControl groups above.
        /// </summary>
        [Description("21")]
        DineroDia = 21,
        [Description("22")]
        DineroSem = 22,
        [Description("23")]
        DineroMes = 23,
    }
}
