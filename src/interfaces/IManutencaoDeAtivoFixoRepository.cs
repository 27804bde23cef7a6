/*
 * Declares reading and saving single ManutencaoDeAtivoFixoBO records, while deletion takes a
 * sequence of ids.
 */
using Domain.Imobilizado;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface IManutencaoDeAtivoFixoRepository
    {
        ManutencaoDeAtivoFixoBO ConsultaManutencao(int idManutencao);
        void SalvaManutencao(ManutencaoDeAtivoFixoBO manutencao);
        void ExcluiManutencoes(IEnumerable<int> idsManutencoes);
    }
}
