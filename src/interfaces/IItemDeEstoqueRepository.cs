/*
 * Declares storage for ItemDeEstoqueBO records plus a cache contract that exposes the loaded items
 * both as a list and as a dictionary keyed by integer id. The repository hands out its cache
 * through the Cache property and offers Consulta next to ConsultaSemUsarCache for single reads.
 */
using Domain.Estoques;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IItemDeEstoqueCache
    {
        List<ItemDeEstoqueBO> Itens { get; }
        /// <summary>
        /// Dictionary keys are unique, so each id maps to at most one item.
        /// </summary>
        Dictionary<int, ItemDeEstoqueBO> ItensPorId { get; }
    }
    public interface IItemDeEstoqueRepository
    {
        IItemDeEstoqueCache Cache { get; }
        List<ItemDeEstoqueBO> Lista();
        List<ItemDeEstoqueBO> Lista(IEnumerable<int> idsItens);
        List<ItemDeEstoqueBO> ListaItensDosGrupos(IEnumerable<int> idsGrupos);
        ItemDeEstoqueBO Consulta(int idItem);
        ItemDeEstoqueBO ConsultaSemUsarCache(int idItem);
        void Salva(ItemDeEstoqueBO item);
        void Salva(IEnumerable<ItemDeEstoqueBO> itens);
        void Exclui(int idItem);
    }
}
