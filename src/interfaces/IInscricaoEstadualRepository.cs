/*
 * Declares storage for InscricaoEstadualBO records, looked up either by integer id or by a number
 * string.
 */
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface IInscricaoEstadualRepository
    {
        void CriaPool();
        InscricaoEstadualBO Consulta(int idInscricao);
        InscricaoEstadualBO Consulta(string numero);
        void Salva(InscricaoEstadualBO inscricao);
        void Exclui(int id);
    }
}
