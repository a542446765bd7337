/*
 * Client-side data records: a client's credit account, a discount, an identifier with its type,
 * and a flat row for exporting vehicles. They hold no logic, and each property keeps its type
 * default until a caller sets it.
 */
using System;

namespace Entidades
{
    /// <summary>
    /// Account of one client (IdClienteEDS) with an opening quota and a running balance, both
    /// decimal. The account type is kept both as an id string and as a name.
    /// </summary>
    public class CuentaClienteEDS
    {
        public int IdCuentaCliente { get; set; }
        public int IdClienteEDS { get; set; }
        public decimal CupoApertura { get; set; }
        public string IdTipoCuentaCliente { get; set; }
        public string TipoCuentaCliente { get; set; }
        public decimal SaldoActual { get; set; }
        public DateTime FechaCreacion { get; set; }
        public DateTime FechaFinalizacion { get; set; }
        public DateTime FechaActualizacion { get; set; }
        public bool Activo { get; set; }
        public string Nombre { get; set; }
        public string CentroCosto { get; set; }
        public int IdNivelPrecio { get; set; }
    }

    public class DescuentoClienteEDS
    {
        public int IdDescuentoClienteEDS { get; set; }
        public int IdClienteEDS { get; set; }
        public decimal Valor { get; set; }
        /// <summary>
        /// Valor has no range check here. EsPorcentaje is the only field that says how that number
        /// is meant to be read.
        /// </summary>
        public bool EsPorcentaje { get; set; }
        public DateTime FechaCreacion { get; set; }
        public DateTime FechaFinalizacion { get; set; }
        public bool Activo { get; set; }
    }

    public class Identificador
    {
        public int IdIdentificador { get; set; }
        public string IdTipoIdentificador { get; set; }
        /// <summary>
        /// The underscore prefix keeps this property from sharing the class name Identificador,
        /// because C# does not allow a member to have the same name as its enclosing type.
        /// </summary>
        public string _Identificador { get; set; }
        public string NombreIdentificador { get; set; }
        public bool Activo { get; set; }
        public int IdPropietarioEDS { get; set; }
        public string Placa { get; set; }
        public DateTime FechaActualizacion { get; set; }
    }

    public class TipoIdentificador
    {
        public string IdTipoIdentificador { get; set; }
        public string Nombre { get; set; }
        public string Descripcion { get; set; }
    }

    /// <summary>
    /// Every column is a string, including counts, amounts and weekday flags, so this class applies
    /// no numeric formatting. There is one column for each short product code and one for each day
    /// of the week.
    /// </summary>
    public class VehiculoExportarModel
    {
        public string NombreCliente { get; set; }
        public string NombreCuenta { get; set; }
        public string Placa { get; set; }
        public string IdTipoIdentificador { get; set; }
        public string Identificador { get; set; }
        public string VisitasDia { get; set; }
        public string VisitasSemana { get; set; }
        public string VisitasMes { get; set; }
        public string PorVolumen { get; set; }
        public string ValorVisita { get; set; }
        public string ValorSemana { get; set; }
        public string ValorMes { get; set; }
        public string AcumuladoVisitasDia { get; set; }
        public string AcumuladoVisitasSemana { get; set; }
        public string AcumuladoVisitasMes { get; set; }
        public string AcumuladoValorDia { get; set; }
        public string AcumuladoValorSemana { get; set; }
        public string AcumuladoValorMes { get; set; }
        public string CORR { get; set; }
        public string DIES { get; set; }
        public string EXTR { get; set; }
        public string PLUS { get; set; }
        public string PREM { get; set; }
        public string SUPM { get; set; }
        public string SUPR { get; set; }
        public string DOMINGO { get; set; }
        public string LUNES { get; set; }
        public string MARTES { get; set; }
        public string MIERCOLES { get; set; }
        public string JUEVES { get; set; }
        public string VIERNES { get; set; }
        public string SABADO { get; set; }
    }
}
