/*
 * Wraps StorageDA reads of pending sales, tank heights and tank movements for a propietario, plus
 * the calls that pass processed batches back to StorageDA. Those six methods swallow every
 * exception, so failure shows up as an empty DataSet with no tables, or as false.
 * TraerPropietariosEDS has no try block and lets errors through.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelleVo;
using Entidades;

namespace IOTControl
{
    public class StorageBL
    {
        /// <summary>
        /// On any exception the result is a new DataSet with no tables, so callers must check
        /// Tables.Count before reading Tables[0]. The error itself is neither logged nor rethrown.
        /// </summary>
        public DataSet TraerVentasPendientesSincronizarStorage(int idPropietarioEDS)
        {
            try
            {
                StorageDA storageDA = new StorageDA();
                return storageDA.TraerVentasPendientesSincronizarStorage(idPropietarioEDS);
            }
            catch (Exception ex)
            {
                DataSet dsVacio = new DataSet();
                return dsVacio;
            }
        }

        /// <summary>
        /// listadoIdVentas is passed on as one string. A false result means either that the data
        /// layer returned false or that it threw; the two cases cannot be told apart here.
        /// </summary>
        public Boolean ActualizarSincronizadoStorageVentaEnLote(string listadoIdVentas)
        {
            StorageDA storageDA = new StorageDA();
            try
            {
                return storageDA.ActualizarSincronizadoStorageVentaEnLote(listadoIdVentas);
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public DataSet TraerAlturasTanquePendientesSincronizarStorage(int idPropietarioEDS)
        {
            try
            {
                StorageDA storageDA = new StorageDA();
                return storageDA.TraerAlturasTanquePendientesSincronizarStorage(idPropietarioEDS);
            }
            catch (Exception ex)
            {
                DataSet dsVacio = new DataSet();
                return dsVacio;
            }
        }

        /// <summary>
        /// Unlike the sales and movement batches, this takes one tank id and a measurement date
        /// rather than a list string.
        /// </summary>
        public Boolean ActualizarSincronizadoStorageAlturasTanqueEnLote(int idTanque, DateTime FechaMedicion)
        {
            StorageDA storageDA = new StorageDA();
            try
            {
                return storageDA.ActualizarSincronizadoStorageAlturasTanqueEnLote(idTanque, FechaMedicion);
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public DataSet TraerMovimientosTanquePendientesSincronizarStorage(int idPropietarioEDS)
        {
            try
            {
                StorageDA storageDA = new StorageDA();
                return storageDA.TraerMovimientosTanquePendientesSincronizarStorage(idPropietarioEDS);
            }
            catch (Exception ex)
            {
                DataSet dsVacio = new DataSet();
                return dsVacio;
            }
        }

        public Boolean ActualizarSincronizadoStorageMovimientoTanqueEnLote(string listadoIdMovimientosTanque)
        {
            StorageDA storageDA = new StorageDA();
            try
            {
                return storageDA.ActualizarSincronizadoStorageMovimientoTanqueEnLote(listadoIdMovimientosTanque);
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// No try block here, so an exception from StorageDA, or a DataSet with no tables, reaches
        /// the caller. Each row becomes one PropietarioEDS, and IdPropietarioEDS must be non-null.
        /// </summary>
        public List<PropietarioEDS> TraerPropietariosEDS()
        {
            StorageDA storageDA = new StorageDA();

            List<PropietarioEDS> ListaPropietarios = new List<PropietarioEDS>();
            DataSet ds = storageDA.TraerPropietariosEDS();

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                PropietarioEDS propietario = new PropietarioEDS();
                propietario.Direccion = Convert.ToString(dr["Direccion"]);
                propietario.IdPropietarioEDS = Convert.ToInt32(dr["IdPropietarioEDS"]);
                propietario.NIT = Convert.ToString(dr["NIT"]);
                propietario.NombrePropietario = Convert.ToString(dr["NombrePropietario"]);
                propietario.Telefono = Convert.ToString(dr["Telefono"]);
                ListaPropietarios.Add(propietario);
            }

            return ListaPropietarios;
        }

    }
}
