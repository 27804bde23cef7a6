/*
 * Shared string constants whose values equal their own names, giving one spelling for field and
 * property names. Several match members shown elsewhere: IdEmpresa, IdAnoAgricola and Valor are
 * LancamentoContabilBO properties. DataVencimento, NumeroParcela, Valor and ValorDasRetencoes are
 * fields of AlteracaoDeDuplicatasDTO.DuplicataDTO.
 */
namespace Domain
{
  public static class Cp
  {
    /// <summary>
    /// The constants are kept in alphabetical order by name.
    /// </summary>
    public const string ArquivoXml = "ArquivoXml";
    public const string ChaveDeAcesso = "ChaveDeAcesso";
    public const string ClasseTributaria = "ClasseTributaria";
    /// <summary>
    /// These are plain strings rather than nameof results, so none of them follows a rename of the
    /// member it matches and each has to be updated by hand.
    /// </summary>
    public const string Codigo = "Codigo";
    public const string CodigoSituacao = "CodigoSituacao";
    public const string DataDeEmissao = "DataDeEmissao";
    public const string DataDeSaida = "DataDeSaida";
    public const string DataEHora = "DataEHora";
    public const string DataVencimento = "DataVencimento";
    public const string IdAnoAgricola = "IdAnoAgricola";
    public const string IdClasseTributaria = "IdClasseTributaria";
    public const string IdCliente = "IdCliente";
    public const string IdContaAReceber = "IdContaAReceber";
    public const string IdContaDebito = "IdContaDebito";
    public const string IdEmpresa = "IdEmpresa";
    public const string IdInscricaoEstadual = "IdInscricaoEstadual";
    public const string IdNaturezaDeOperacao = "IdNaturezaDeOperacao";
    public const string IdNota = "IdNota";
    public const string IdPedido = "IdPedido";
    public const string IdPesagem = "IdPesagem";
    public const string IdServicoISS = "IdServicoISS";
    public const string IdSituacaoTributaria = "IdSituacaoTributaria";
    /// <summary>
    /// IdUnidadeDeNegocio matches the CodificacaoContabilBO property and the
    /// ClassificacaoContabilDTO.Item field of the same name.
    /// </summary>
    public const string IdUnidadeDeNegocio = "IdUnidadeDeNegocio";
    public const string IndOp = "IndOp";
    public const string IsDevolucao = "IsDevolucao";
    public const string IsNotaFiscalFatura = "IsNotaFiscalFatura";
    public const string Nome = "Nome";
    public const string NomeDaRetencao = "NomeDaRetencao";
    public const string NomeEvento = "NomeEvento";
    public const string NumeroNotaFiscal = "NumeroNotaFiscal";
    public const string NumeroParcela = "NumeroParcela";
    public const string NumeroProtocolo = "NumeroProtocolo";
    public const string NumeroReciboSefaz = "NumeroReciboSefaz";
    public const string Percentagem = "Percentagem";
    public const string SerieNotaFiscal = "SerieNotaFiscal";
    public const string SituacaoNFe = "SituacaoNFe";
    public const string SituacaoTributaria = "SituacaoTributaria";
    public const string TipoDeEvento = "TipoDeEvento";
    public const string Valor = "Valor";
    public const string ValorDasRetencoes = "ValorDasRetencoes";
    public const string ValorDosAcrescimosAReceber = "ValorDosAcrescimosAReceber";
    public const string ValorDosDescontosAAplicar = "ValorDosDescontosAAplicar";
    public const string ValorLiquido = "ValorLiquido";
    /// <summary>
    /// ValorPrincipal matches the DocumentoEmMoedaEstrangeiraDTO property.
    /// </summary>
    public const string ValorPrincipal = "ValorPrincipal";
  }
}
