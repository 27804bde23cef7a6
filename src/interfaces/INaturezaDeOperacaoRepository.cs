/*
 * Declares storage for NaturezaDeOperacaoBO records keyed by integer id, alongside a parameterless
 * CriaPool.
 */
using Domain.Vendas;
using System.Collections.Generic;

namespace Domain.interfaces
{
    public interface INaturezaDeOperacaoRepository
    {
        void CriaPool();
        NaturezaDeOperacaoBO Consulta(int idNatureza);
        List<NaturezaDeOperacaoBO> Lista();
        void Salva(NaturezaDeOperacaoBO natureza);
        void Exclui(int idNatureza);
    }
}
