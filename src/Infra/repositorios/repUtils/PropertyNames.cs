namespace Infra.repositorios.repUtils
{
  public static class PropertyNames
  {
    public const string Area = "Area";
    public const string Ativa = "Ativa";
    public const string Capacidade = "Capacidade";
    public const string DataDeRealizacao = "DataDeRealizacao";
    public const string DataDeValidade = "DataDeValidade";
    public const string DataFinal = "DataFinal";
    public const string DataInicial = "DataInicial";
    public const string DataReferencia = "DataReferencia";
    public const string Descricao = "Descricao";
    public const string Historico = "Historico";
    public const string IdAnoAgricola = "IdAnoAgricola";
    public const string IdCentroDeCusto = "IdCentroDeCusto";
    public const string IdCentroDeCustos = "IdCentroDeCustos";
    public const string IdClienteFornecedor = "IdClienteFornecedor";
    public const string IdContaContabil = "IdContaContabil";
    public const string IdEmpresa = "IdEmpresa";
    public const string IdEtapaDeProducao = "IdEtapaDeProducao";
    public const string IdItemDeEstoque = "IdItemDeEstoque";
    public const string IdLocalDeArmazenagem = "IdLocalDeArmazenagem";
    public const string IdNatureza = "IdNatureza";
    public const string IdOrigem = "IdOrigem";
    public const string IdUnidade = "IdUnidade";
    public const string IdUnidadeDeNegocio = "IdUnidadeDeNegocio";
    public const string IdUnidadeDeNegocios = "IdUnidadeDeNegocios";
    public const string IdUnidadeMae = "IdUnidadeMae";
    public const string IdUsuario = "IdUsuario";
    public const string IdVinculo = "IdVinculo";
    public const string IsAtiva = "IsAtiva";
    public const string Nome = "Nome";
    public const string Numero = "Numero";
    public const string NumeroDeLancamentos = "NumeroDeLancamentos";
    public const string Origem = "Origem";
    public const string QuantidadeProduzida = "QuantidadeProduzida";
    public const string SistemaDeContabilidade = "SistemaDeContabilidade";
    public const string TipoDeVinculo = "TipoDeVinculo";
    public const string UnidadeMae = "UnidadeMae";
    public const string Valor = "Valor";
    public const string ValorCredito = "ValorCredito";
    public const string ValorDebito = "ValorDebito";
    public const string ValorTotal = "ValorTotal";
  }
}
