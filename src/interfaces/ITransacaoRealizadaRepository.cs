/*
 * Lists recorded transactions for one record, identified by table name and id.
 */
using System.Collections.Generic;
using Domain.Administracao;

namespace Domain.interfaces
{
  public interface ITransacaoRealizadaRepository
  {
    List<TransacaoRealizadaBO> ListaTransacoes(string tabela, int idRegistro);
  }
}
