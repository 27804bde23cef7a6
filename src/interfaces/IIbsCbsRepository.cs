/*
 * Declares storage for IbsCbsBO records, addressed either by their own integer id or by an origem
 * string paired with the owning record's id.
 */
using Domain.Vendas;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IIbsCbsRepository
    {
        IbsCbsBO ConsultaIbsCbs(int idIbsCbs);
        IbsCbsBO ConsultaIbsCbs(string origem, int idOrigem);
        List<IbsCbsBO> ListaIbsCbs(string origem, IEnumerable<int> idsOrigens);
        void SalvaIbsCbs(IbsCbsBO ibsCbs);
        void ExcluiIbsCbs(int idIbsCbs);
        void ExcluiIbsCbs(string origem, int idOrigem);
    }
}
