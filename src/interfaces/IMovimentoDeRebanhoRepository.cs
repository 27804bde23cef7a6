/*
 * Declares storage for MovimentoDeRebanhoBO records: single read, single or batch save, deletion
 * by pesagem/vacinação id or id batch, and linking or unlinking supplier and outgoing notes per
 * movement.
 */
using Domain.Pecuaria;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IMovimentoDeRebanhoRepository
    {
        #region Consultas

        MovimentoDeRebanhoBO Consulta(int idMovimento);

        #endregion

        #region Gravação

        void Salva(MovimentoDeRebanhoBO movimento);
        void Salva(IEnumerable<MovimentoDeRebanhoBO> movimentos);

        #endregion

        #region Exclusão

        void ExcluiMovimentosRelacionadosAPesagemVacinacao(int idPesagemVacinacao);

        void ExcluiMovimentos(IEnumerable<int> idsMovimentos);

        void VinculaNotaDeFornecedor(int idMovimento, int idNota);
        void VinculaNotaDeSaida(int idMovimento, int idNota);

        /// <summary>
        /// Unlinking takes only the movement id, while linking also needs a note id.
        /// </summary>
        void DesvinculaNotasDeFornecedores(int idMovimento);
        void DesvinculaNotasDeSaida(int idMovimento);

        #endregion
    }
}
