/*
 * Declares listing, id lookup, save and id-based deletion for MapaDeCotacoesBO records.
 */
using Domain.Compras;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IMapaDeCotacoesRepository
    {
        List<MapaDeCotacoesBO> ListaMapas();
        MapaDeCotacoesBO ConsultaMapa(int idMapa);
        void SalvaMapa(MapaDeCotacoesBO mapa);
        void ExcluiMapa(int idMapa);
    }
}
