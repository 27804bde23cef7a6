/*
 * Declares storage for ImovelRuralBO records, read singly by id or as lists, written one at a time
 * and deleted in batches of ids.
 */
using Domain.Imobilizado;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IImovelRuralRepository
    {
        void CriaPool();
        ImovelRuralBO ConsultaImovel(int idImovel);
        List<ImovelRuralBO> ListaImoveis();
        List<ImovelRuralBO> ListaImoveisDaInscricao(int idInscricaoEstadual);
        void SalvaImovel(ImovelRuralBO imovel);
        void ExcluiImoveis(IEnumerable<int> idsImoveis);
    }
}
