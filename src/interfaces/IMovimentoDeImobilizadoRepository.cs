/*
 * Declares storage for MovimentoDeImobilizadoBO records, looked up by type and item within an ano
 * agrícola id or a reference date, and saved or deleted in batches.
 */
using Domain.Imobilizado;
using System;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IMovimentoDeImobilizadoRepository
    {
        #region Consultas

        MovimentoDeImobilizadoBO ConsultaMovimento(int idTipo, int idItemDeImobilizado, int idAnoAgricola);
        /// <summary>
        /// Passing an int third argument binds to the ano agrícola overload above instead.
        /// </summary>
        MovimentoDeImobilizadoBO ConsultaMovimento(int idTipo, int idItemDeImobilizado, DateTime dataDeReferencia);
        List<MovimentoDeImobilizadoBO> ListaMovimentosDoItemDeImobilizado(int idItemDeImobilizado);

        #endregion

        #region Gravacao

        void SalvaMovimentos(IEnumerable<MovimentoDeImobilizadoBO> movimentos);

        #endregion

        #region Exclusao

        void ExcluiMovimentos(IEnumerable<int> idsMovimentos);

        #endregion
    }
}
