/*
 * Holds a payment remittance file as nested records: one file header and one file trailer, plus
 * batches that each carry their own header, trailer and detail records. Deposit and Pix batches
 * pair a segment A record with a segment B record per payment, while bill batches hold single
 * detail records. Abstract Lote and Detalhe give every batch and every record the shared bank,
 * batch and record-type fields, and DetalheDeSegmentoA adds the payment fields common to deposits
 * and Pix. The types only hold data and carry no logic.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
  // Remessa de pagamentos CNAB 240: o construtor preenche os lotes de Pix com e sem chave; os leitores, que não os distinguem, preenchem LotesDePix.
  public class RemessaDePagamentosDTO
  {
    public CabecalhoDeArquivo Cabecalho { get; set; }
    /// <summary>
    /// Own-bank deposits and TED transfers share the LoteDeDepositos type, but each property is a
    /// separate batch with its own header and trailer.
    /// </summary>
    public LoteDeDepositos LoteDeDepositosProprioBanco { get; set; }
    public LoteDeDepositos LoteDeTed { get; set; }
    public LoteDeTransferenciasPix LoteDePixComChave { get; set; }
    public LoteDeTransferenciasPix LoteDePixSemChave { get; set; }
    /// <summary>
    /// No initializer creates this list, so it is null until assigned and readers must check before
    /// iterating; the same holds for LotesDeTitulos and the detail lists inside each batch.
    /// </summary>
    public List<LoteDeTransferenciasPix> LotesDePix { get; set; }
    public List<LoteDeTitulos> LotesDeTitulos { get; set; }
    public RodapeDeArquivo Rodape { get; set; }

    /// <summary>
    /// Mirrors the file header record; CodigoDoLote and TipoDeRegistro appear here as they do in
    /// every record type of this file.
    /// </summary>
    public class CabecalhoDeArquivo
    {
      public int CodigoDoBanco { get; set; }
      public int CodigoDoLote { get; set; }
      public int TipoDeRegistro { get; set; }
      public int VersaoDoLayout { get; set; }
      public int TipoDeInscricaoDaEmpresa { get; set; }
      public string InscricaoDaEmpresa { get; set; }
      public string CodigoDoConvenio { get; set; }
      public int CodigoDaAgencia { get; set; }
      public string DigitoVerificadorDaAgencia { get; set; }
      /// <summary>
      /// A long, so account numbers beyond int range fit; the check digits are kept apart as
      /// strings.
      /// </summary>
      public long NumeroDaContaCorrente { get; set; }
      public string DigitoVerificadorDaConta { get; set; }
      public string NomeDaEmpresa { get; set; }
      public string NomeDoBanco { get; set; }
      public int CodigoRemessaRetorno { get; set; }
      /// <summary>
      /// Date and time of generation share one DateTime.
      /// </summary>
      public DateTime DataEHoraDaGeracao { get; set; }
      public int NumeroDoArquivo { get; set; }
      public int DensidadeDeGravacao { get; set; }
    }

    /// <summary>
    /// The file trailer holds counts of batches and records for the whole file.
    /// </summary>
    public class RodapeDeArquivo
    {
      public int CodigoDoBanco { get; set; }
      public int CodigoDoLote { get; set; }
      public int TipoDeRegistro { get; set; }
      public int QuantidadeDeLotes { get; set; }
      public int QuantidadeDeRegistros { get; set; }
      public int QuantidadeDeContasParaConciliacao { get; set; }
    }

    /// <summary>
    /// Base for every batch: only the header and trailer are shared, and each subclass adds its own
    /// detail list.
    /// </summary>
    public abstract class Lote
    {
      public CabecalhoDeLote Cabecalho { get; set; }
      public RodapeDeLote Rodape { get; set; }

      /// <summary>
      /// The batch header repeats the company's registration, agreement and account data from the
      /// file header. It adds the payment type and form, purpose, history text and the company
      /// address.
      /// </summary>
      public class CabecalhoDeLote
      {
        public int CodigoDoBanco { get; set; }
        public int CodigoDoLote { get; set; }
        public int TipoDeRegistro { get; set; }
        public string TipoDeOperacao { get; set; }
        public int TipoDePagamento { get; set; }
        public int FormaDePagamento { get; set; }
        public int VersaoDoLayout { get; set; }
        public int TipoDeInscricaoDaEmpresa { get; set; }
        public string InscricaoDaEmpresa { get; set; }
        public string CodigoDoConvenio { get; set; }
        public int CodigoDaAgencia { get; set; }
        public string DigitoVerificadorDaAgencia { get; set; }
        public long NumeroDaContaCorrente { get; set; }
        public string DigitoVerificadorDaConta { get; set; }
        /// <summary>
        /// A third check-digit field, separate from the agency and account ones.
        /// </summary>
        public string DigitoVerificadorDaAgenciaConta { get; set; }
        public string NomeDaEmpresa { get; set; }
        public string FinalidadeDoLote { get; set; }
        public string Historico { get; set; }
        public string EnderecoDaEmpresa { get; set; }
        public int NumeroDoLocal { get; set; }
        public string ComplementoDoEndereco { get; set; }
        public string NomeDaCidade { get; set; }
        public int Cep { get; set; }
        public string SiglaDoEstado { get; set; }
        /// <summary>
        /// Ocorrencias is a plain string here and on the other records; no structure is imposed on
        /// it.
        /// </summary>
        public string Ocorrencias { get; set; }
      }

      /// <summary>
      /// The batch trailer holds a record count and a decimal payments value.
      /// </summary>
      public class RodapeDeLote
      {
        public int CodigoDoBanco { get; set; }
        public int CodigoDoLote { get; set; }
        public int TipoDeRegistro { get; set; }
        public int QuantidadeDeRegistros { get; set; }
        public decimal ValorDosPagamentos { get; set; }
        public string Ocorrencias { get; set; }
      }
    }

    /// <summary>
    /// These fields are carried by every detail record; Segmento tells which segment a record is.
    /// </summary>
    public abstract class Detalhe
    {
      public int CodigoDoBanco { get; set; }
      public int CodigoDoLote { get; set; }
      public int TipoDeRegistro { get; set; }
      public int NumeroDoRegistro { get; set; }
      public string Segmento { get; set; }
    }

    /// <summary>
    /// Payment fields shared by deposit and Pix segment A records; each subclass adds one field of
    /// its own.
    /// </summary>
    public abstract class DetalheDeSegmentoA : Detalhe
    {
      public int TipoDeMovimento { get; set; }
      public int CodigoDaInstrucao { get; set; }
      public int CodigoDaCamaraCentralizadora { get; set; }
      public int CodigoDoBancoFavorecido { get; set; }
      public int CodigoDaAgenciaFavorecida { get; set; }
      public string DigitoVerificadorDaAgenciaFavorecida { get; set; }
      public long NumeroDaContaFavorecida { get; set; }
      public string DigitoVerificadorDaContaFavorecida { get; set; }
      public string DigitoVerificadorDaAgenciaContaFavorecida { get; set; }
      public string InscricaoDoFavorecido { get; set; }
      public string NomeDoFavorecido { get; set; }
      public string NumeroDoDocumentoDoPagador { get; set; }
      /// <summary>
      /// Requested and effective date and value are held as separate pairs: DataDePagamento with
      /// ValorDoPagamento, and DataEfetiva with ValorEfetivo.
      /// </summary>
      public DateTime DataDePagamento { get; set; }
      public string TipoDeMoeda { get; set; }
      public decimal ValorDoPagamento { get; set; }
      public string NossoNumero { get; set; }
      public DateTime DataEfetiva { get; set; }
      public decimal ValorEfetivo { get; set; }
      public int CodigoDaFinalidade { get; set; }
      public string CodigoDaFinalidadeComplementar { get; set; }
      public int AvisoAoFavorecido { get; set; }
      public int NumeroDoDocumentoNoRetorno { get; set; }
      public string Ocorrencias { get; set; }
    }

    public class LoteDeDepositos : Lote
    {
      public List<Deposito> Depositos { get; set; }

      /// <summary>
      /// One deposit is a pair of records: segment A with the payment, and segment B with the
      /// payee's registration, address and document values.
      /// </summary>
      public class Deposito
      {
        public DepositoSegmentoA SegmentoA { get; set; }
        public DepositoSegmentoB SegmentoB { get; set; }
      }

      public class DepositoSegmentoA : DetalheDeSegmentoA
      {
        public decimal QuantidadeDeMoeda { get; set; }
      }

      /// <summary>
      /// Derives from Detalhe, not DetalheDeSegmentoA, so it shares only the record identifiers
      /// with segment A.
      /// </summary>
      public class DepositoSegmentoB : Detalhe
      {
        public int TipoDeInscricaoDoFavorecido { get; set; }
        public string InscricaoDoFavorecido { get; set; }
        public string EnderecoDoFavorecido { get; set; }
        public int NumeroDoLocal { get; set; }
        public string ComplementoDoEndereco { get; set; }
        public string Bairro { get; set; }
        public string NomeDaCidade { get; set; }
        public int Cep { get; set; }
        public string SiglaDoEstado { get; set; }
        public string Email { get; set; }
        public DateTime DataDeVencimento { get; set; }
        public decimal ValorDoDocumento { get; set; }
        public decimal ValorDoAbatimento { get; set; }
        public decimal ValorDoDesconto { get; set; }
        public decimal ValorDaMora { get; set; }
        public decimal ValorDaMulta { get; set; }
        public string CodigoDoDocumentoDoFavorecido { get; set; }
        public int AvisoAoFavorecido { get; set; }
      }
    }

    public class LoteDeTransferenciasPix : Lote
    {
      public List<TransferenciaPix> Transferencias { get; set; }

      /// <summary>
      /// A Pix transfer uses the same A/B pairing as a deposit; its segment B carries the key type
      /// and key instead of an address.
      /// </summary>
      public class TransferenciaPix
      {
        public TransferenciaPixSegmentoA SegmentoA { get; set; }
        public TransferenciaPixSegmentoB SegmentoB { get; set; }
      }

      public class TransferenciaPixSegmentoA : DetalheDeSegmentoA
      {
        public string TipoDeTransferencia { get; set; }
      }

      public class TransferenciaPixSegmentoB : Detalhe
      {
        public string TipoDeChave { get; set; }
        public int TipoDeInscricaoDoFavorecido { get; set; }
        public string InscricaoDoFavorecido { get; set; }
        public string UidTransacao { get; set; }
        public string InformacaoEntreUsuarios { get; set; }
        public string ChavePix { get; set; }
      }
    }

    public class LoteDeTitulos : Lote
    {
      public List<TituloEmCobranca> TitulosEmCobranca { get; set; }

      /// <summary>
      /// A bill record derives straight from Detalhe: one record per bill, with no segment A/B
      /// pair.
      /// </summary>
      public class TituloEmCobranca : Detalhe
      {
        public int TipoDeMovimento { get; set; }
        public int CodigoDaInstrucao { get; set; }
        public string CodigoDeBarras { get; set; }
        public string NomeDoFavorecido { get; set; }
        public DateTime DataDeVencimento { get; set; }
        public decimal ValorNominalDoTitulo { get; set; }
        public decimal ValorDosDescontos { get; set; }
        public decimal ValorDosAcrescimos { get; set; }
        public DateTime DataDePagamento { get; set; }
        public decimal ValorDoPagamento { get; set; }
        public string SeuNumero { get; set; }
        public string NossoNumero { get; set; }
        public int CodigoDaMoeda { get; set; }
        /// <summary>
        /// Unlike the deposit and Pix segment B records, the registration type here is a string,
        /// not an int.
        /// </summary>
        public string TipoDeInscricaoDoFavorecido { get; set; }
        public string InscricaoDoFavorecido { get; set; }
        public string TipoDeInscricaoDoBeneficiarioFinal { get; set; }
        public string InscricaoDoBeneficiarioFinal { get; set; }
        public string NomeDoBeneficiarioFinal { get; set; }
        public string Ocorrencias { get; set; }
      }
    }
  }
}
