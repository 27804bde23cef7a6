namespace Domain.entity
{
  // Entidade da camada de dados nomeada por IIntegracaoDeNotaFiscalDeFornecedorRepository; a biblioteca não lê os seus campos.
  public class IntegracaoDeNotaFiscalDeFornecedor
  {
  }
}
