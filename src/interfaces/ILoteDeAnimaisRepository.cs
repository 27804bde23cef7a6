/*
 * Declares storage for LoteDeAnimaisBO, listed by a set of local ids and otherwise addressed by a
 * single lote id.
 */
using Domain.ContabilidadeGerencial;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface ILoteDeAnimaisRepository
    {
        LoteDeAnimaisBO ConsultaLote(int idLote);
        List<LoteDeAnimaisBO> ListaLotes(IEnumerable<int> idsLocais);
        void SalvaLote(LoteDeAnimaisBO lote);
        void ExcluiLote(int idLote);
    }
}
