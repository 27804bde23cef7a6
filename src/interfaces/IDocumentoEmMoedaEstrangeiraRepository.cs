/*
 * Declares lookup of a foreign-currency document by its type and id.
 */
using Domain.Financeiro;

namespace Domain.interfaces
{
  public interface IDocumentoEmMoedaEstrangeiraRepository
  {
    DocumentoEmMoedaEstrangeiraBO Consulta(string tipoDeDocumento, int idDocumento);
  }
}
