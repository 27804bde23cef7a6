/*
 * Declares storage for LoteDeEstoqueBO, with CarregaPool overloads that take nothing or a set of
 * stock item ids, the same key ListaLotes filters by.
 */
using Domain.ContabilidadeGerencial;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ILoteDeEstoqueRepository
    {
        #region Pool

        void CarregaPool();
        void CarregaPool(IEnumerable<int> idsItensDeEstoque);

        #endregion

        LoteDeEstoqueBO ConsultaLote(int idLote);
        List<LoteDeEstoqueBO> ListaLotes(IEnumerable<int> idsItensDeEstoque);
        void SalvaLote(LoteDeEstoqueBO lote);
        void ExcluiLote(int idLote);
    }
}
