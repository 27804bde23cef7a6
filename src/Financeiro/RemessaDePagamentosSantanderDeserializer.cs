/*
 * Turns a payment remittance file into typed DTO objects; the file arrives already split into raw
 * fixed-width text lines: a file header, a file footer, and lots that each have a header, detail
 * lines and a footer. Deserializa stores the input in a field and then calls one helper per part,
 * in the order file header, deposit lot, TED lot, Pix lots, title lots, file footer. Every helper
 * reads its lines from that field. Each value is cut out with Substring at a fixed zero-based
 * offset and converted with the Infra.TypeExtension helpers. Lots are chosen by their
 * FormaDePagamento value. A failure while reading one part is rethrown as a plain Exception whose
 * Portuguese message names the part and appends the original message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.VO;
using DataTransfer.DTO;
using Infra.TypeExtension;

namespace Domain.Financeiro
{
    /// <summary>
    /// Keeps no state other than the file of the current call, so an instance can be reused; each
    /// Deserializa call replaces the stored file.
    /// </summary>
    public class RemessaDePagamentosSantanderDeserializer
    {
        /// <summary>
        /// Set at the start of Deserializa and read by every private helper, none of which takes
        /// the file as a parameter, so the helpers only work after Deserializa has assigned it.
        /// </summary>
        ArquivoDePagamentosSerializadoDTO arquivo;

        public RemessaDePagamentosDTO Deserializa(ArquivoDePagamentosSerializadoDTO arquivo)
        {
            // Must come before the initializer below, because each helper called there reads
            // this.arquivo.
            this.arquivo = arquivo;

            // Object initializer members are evaluated in written order, so the file header is
            // parsed first and the file footer last. The first part that throws ends the call and
            // no partial DTO is returned. LoteDeDepositosProprioBanco and LoteDeTed each hold at
            // most one lot and may be null. The Pix and title members are lists, empty when no lot
            // matches. Lots whose FormaDePagamento matches none of the codes used here are not
            // read at all.
            return new RemessaDePagamentosDTO
            {
                Cabecalho = deserializaCabecalhoDoArquivo(),
                LoteDeDepositosProprioBanco = deserializaLoteDeDepositos(FormaDePagamentoRemessaBancariaVO.CreditoEmContaCorrenteProprioBanco.Codigo),
                LoteDeTed = deserializaLoteDeDepositos(FormaDePagamentoRemessaBancariaVO.DocC.Codigo),
                LotesDePix = deserializaLotesDeTransferenciasPix(),
                LotesDeTitulos = deserializaLotesDeTitulos(),
                Rodape = deserializaRodapeDoArquivo()
            };
        }

        /// <summary>
        /// Offsets are zero-based: Substring(163, 3) reads the 164th to 166th characters. The
        /// header line must therefore be at least 166 characters long, or Substring throws
        /// ArgumentOutOfRangeException, which the catch below wraps again.
        /// </summary>
        RemessaDePagamentosDTO.CabecalhoDeArquivo deserializaCabecalhoDoArquivo()
        {
            try
            {
                // If ToDateTime yields null for the 14-character timestamp at offset 143,
                // DateTime.Today (today at midnight) is stored instead, so the parse goes on.
                return new RemessaDePagamentosDTO.CabecalhoDeArquivo
                {
                    CodigoDoBanco = arquivo.Cabecalho.Substring(0, 3).ToInt(),
                    CodigoDoLote = arquivo.Cabecalho.Substring(3, 4).ToInt(),
                    TipoDeRegistro = arquivo.Cabecalho.Substring(7, 1).ToInt(),
                    VersaoDoLayout = arquivo.Cabecalho.Substring(163, 3).ToInt(),
                    TipoDeInscricaoDaEmpresa = arquivo.Cabecalho.Substring(17, 1).ToInt(),
                    InscricaoDaEmpresa = arquivo.Cabecalho.Substring(18, 14),
                    CodigoDaAgencia = arquivo.Cabecalho.Substring(52, 5).ToInt(),
                    NumeroDaContaCorrente = arquivo.Cabecalho.Substring(58, 12).ToInt(),
                    DigitoVerificadorDaConta = arquivo.Cabecalho.Substring(70, 1),
                    NomeDaEmpresa = arquivo.Cabecalho.Substring(72, 30),
                    NomeDoBanco = arquivo.Cabecalho.Substring(102, 30),
                    CodigoRemessaRetorno = arquivo.Cabecalho.Substring(142, 1).ToInt(),
                    DataEHoraDaGeracao = arquivo.Cabecalho.Substring(143, 14).ToDateTime("ddMMyyyyHHmmss") ?? DateTime.Today
                };
            }
            catch (Exception e)
            {
                // Only the message text of the caught exception is kept; its type and stack trace
                // are not passed on to the new Exception.
                throw new Exception("Falha ao carregar o header do arquivo: " + e.Message + "!");
            }
        }

        /// <summary>
        /// Takes only the first lot whose FormaDePagamento equals the given code; any later lot
        /// with the same code is ignored. The three local functions below are declared before the
        /// null check but run only after it, and their lote parameter shadows the outer variable.
        /// </summary>
        RemessaDePagamentosDTO.LoteDeDepositos deserializaLoteDeDepositos(int formaDePagamento)
        {
            var lote = arquivo.Lotes.FirstOrDefault(l => l.FormaDePagamento == formaDePagamento);

            // Lot header lines must be at least 240 characters long, since Ocorrencias reads
            // offsets 230 to 239.
            RemessaDePagamentosDTO.LoteDeDepositos.CabecalhoDeLote deserializaCabecalho(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    return new RemessaDePagamentosDTO.LoteDeDepositos.CabecalhoDeLote
                    {
                        CodigoDoBanco = lote.Cabecalho.Substring(0, 3).ToInt(),
                        CodigoDoLote = lote.Cabecalho.Substring(3, 4).ToInt(),
                        TipoDeRegistro = lote.Cabecalho.Substring(7, 1).ToInt(),
                        TipoDeOperacao = lote.Cabecalho.Substring(8, 1),
                        TipoDePagamento = lote.Cabecalho.Substring(9, 2).ToInt(),
                        FormaDePagamento = lote.Cabecalho.Substring(11, 2).ToInt(),
                        VersaoDoLayout = lote.Cabecalho.Substring(13, 3).ToInt(),
                        TipoDeInscricaoDaEmpresa = lote.Cabecalho.Substring(17, 1).ToInt(),
                        InscricaoDaEmpresa = lote.Cabecalho.Substring(18, 14),
                        CodigoDaAgencia = lote.Cabecalho.Substring(52, 5).ToInt(),
                        NumeroDaContaCorrente = lote.Cabecalho.Substring(58, 12).ToInt(),
                        DigitoVerificadorDaConta = lote.Cabecalho.Substring(70, 1),
                        NomeDaEmpresa = lote.Cabecalho.Substring(72, 30),
                        FinalidadeDoLote = lote.Cabecalho.Substring(102, 30),
                        Historico = lote.Cabecalho.Substring(132, 10),
                        Ocorrencias = lote.Cabecalho.Substring(230, 10)
                    };
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar o header do arquivo: " + e.Message + "!");
                }
            }

            // Every detail line of the lot is read as a segment A record and becomes one Deposito
            // with only SegmentoA set; the Segmento character is stored but not checked. An empty
            // Detalhes list yields an empty list.
            List<RemessaDePagamentosDTO.LoteDeDepositos.Deposito> deserializaDepositos(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    var depositos = new List<RemessaDePagamentosDTO.LoteDeDepositos.Deposito>();

                    foreach (var linhaRepresentandoDeposito in lote.Detalhes)
                    {
                        var deposito = new RemessaDePagamentosDTO.LoteDeDepositos.Deposito();

                        // Amounts carry two implied decimal places: the 15-character field
                        // 000000000012345 gives 12345, and dividing by 100M gives 123.45. When
                        // ToDateTime yields null for a date, DateTime.Today is used instead.
                        deposito.SegmentoA = new RemessaDePagamentosDTO.LoteDeDepositos.DepositoSegmentoA
                        {
                            CodigoDoBanco = linhaRepresentandoDeposito.Substring(0, 3).ToInt(),
                            CodigoDoLote = linhaRepresentandoDeposito.Substring(3, 4).ToInt(),
                            TipoDeRegistro = linhaRepresentandoDeposito.Substring(7, 1).ToInt(),
                            NumeroDoRegistro = linhaRepresentandoDeposito.Substring(8, 5).ToInt(),
                            Segmento = linhaRepresentandoDeposito.Substring(13, 1),
                            TipoDeMovimento = linhaRepresentandoDeposito.Substring(14, 3).ToInt(),
                            CodigoDaCamaraCentralizadora = linhaRepresentandoDeposito.Substring(17, 3).ToInt(),
                            CodigoDoBancoFavorecido = linhaRepresentandoDeposito.Substring(20, 3).ToInt(),
                            NomeDoFavorecido = linhaRepresentandoDeposito.Substring(43, 30),
                            NumeroDoDocumentoDoPagador = linhaRepresentandoDeposito.Substring(73, 20),
                            DataDePagamento = linhaRepresentandoDeposito.Substring(93, 8).ToDateTime("ddMMyyyy") ?? DateTime.Today,
                            TipoDeMoeda = linhaRepresentandoDeposito.Substring(101, 3),
                            ValorDoPagamento = linhaRepresentandoDeposito.Substring(119, 15).ToDecimal() / 100M,
                            NossoNumero = linhaRepresentandoDeposito.Substring(134, 20),
                            DataEfetiva = linhaRepresentandoDeposito.Substring(154, 8).ToDateTime("ddMMyyyy") ?? DateTime.Today,
                            ValorEfetivo = linhaRepresentandoDeposito.Substring(162, 15).ToDecimal() / 100M,
                            NumeroDoDocumentoNoRetorno = linhaRepresentandoDeposito.Substring(197, 6).ToInt(),
                            InscricaoDoFavorecido = linhaRepresentandoDeposito.Substring(203, 14),
                            Ocorrencias = linhaRepresentandoDeposito.Substring(230, 10)
                        };

                        depositos.Add(deposito);
                    }

                    return depositos;
                }
                catch (Exception e)
                {
                    // The try spans the whole loop, so one failing line discards every deposit of
                    // the lot, and the message does not say which line failed.
                    throw new Exception("Falha ao carregar depósito: " + e.Message + "!");
                }
            }

            // The lot footer holds a six-digit record count at offsets 17 to 22 and an 18-digit
            // total in cents at 23 to 40. Neither value is compared with the parsed deposits here.
            RemessaDePagamentosDTO.LoteDeDepositos.RodapeDeLote deserializaRodape(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    return new RemessaDePagamentosDTO.LoteDeDepositos.RodapeDeLote
                    {
                        CodigoDoBanco = lote.Rodape.Substring(0, 3).ToInt(),
                        CodigoDoLote = lote.Rodape.Substring(3, 4).ToInt(),
                        TipoDeRegistro = lote.Rodape.Substring(7, 1).ToInt(),
                        QuantidadeDeRegistros = lote.Rodape.Substring(17, 6).ToInt(),
                        ValorDosPagamentos = lote.Rodape.Substring(23, 18).ToDecimal() / 100M,
                        Ocorrencias = lote.Rodape.Substring(230, 10)
                    };
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar o trailer do lote: " + e.Message + "!");
                }
            }

            // A missing lot for this code gives the caller null, not an empty lot.
            if (lote == null)
                return null;

            // Header, details and footer are parsed in this order, so a header error is reported
            // before any detail error.
            return new RemessaDePagamentosDTO.LoteDeDepositos
            {
                Cabecalho = deserializaCabecalho(lote),
                Depositos = deserializaDepositos(lote),
                Rodape = deserializaRodape(lote),
            };
        }

        /// <summary>
        /// Unlike the deposit case, every lot with the Pix code is parsed, in file order, and each
        /// lot becomes one list entry. The loop calls local functions that are declared after it,
        /// which C# allows.
        /// </summary>
        List<RemessaDePagamentosDTO.LoteDeTransferenciasPix> deserializaLotesDeTransferenciasPix()
        {
            var lotesDeTransferencias = new List<RemessaDePagamentosDTO.LoteDeTransferenciasPix>();

            foreach (var lote in arquivo.Lotes.Where(l => l.FormaDePagamento == FormaDePagamentoRemessaBancariaVO.PixTransferencia.Codigo).ToList())
            {
                var loteDeTransferencias = new RemessaDePagamentosDTO.LoteDeTransferenciasPix
                {
                    Cabecalho = deserializaCabecalho(lote),
                    Transferencias = deserializaTransferencias(lote),
                    Rodape = deserializaRodape(lote),
                };

                lotesDeTransferencias.Add(loteDeTransferencias);
            }

            // Uses the same offsets as the deposit lot header and maps them to the Pix header
            // type.
            RemessaDePagamentosDTO.LoteDeTransferenciasPix.CabecalhoDeLote deserializaCabecalho(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    return new RemessaDePagamentosDTO.LoteDeTransferenciasPix.CabecalhoDeLote
                    {
                        CodigoDoBanco = lote.Cabecalho.Substring(0, 3).ToInt(),
                        CodigoDoLote = lote.Cabecalho.Substring(3, 4).ToInt(),
                        TipoDeRegistro = lote.Cabecalho.Substring(7, 1).ToInt(),
                        TipoDeOperacao = lote.Cabecalho.Substring(8, 1),
                        TipoDePagamento = lote.Cabecalho.Substring(9, 2).ToInt(),
                        FormaDePagamento = lote.Cabecalho.Substring(11, 2).ToInt(),
                        VersaoDoLayout = lote.Cabecalho.Substring(13, 3).ToInt(),
                        TipoDeInscricaoDaEmpresa = lote.Cabecalho.Substring(17, 1).ToInt(),
                        InscricaoDaEmpresa = lote.Cabecalho.Substring(18, 14),
                        CodigoDaAgencia = lote.Cabecalho.Substring(52, 5).ToInt(),
                        NumeroDaContaCorrente = lote.Cabecalho.Substring(58, 12).ToInt(),
                        DigitoVerificadorDaConta = lote.Cabecalho.Substring(70, 1),
                        NomeDaEmpresa = lote.Cabecalho.Substring(72, 30),
                        FinalidadeDoLote = lote.Cabecalho.Substring(102, 30),
                        Historico = lote.Cabecalho.Substring(132, 10),
                        Ocorrencias = lote.Cabecalho.Substring(230, 10)
                    };
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar o header do arquivo: " + e.Message + "!");
                }
            }

            // Detail lines are taken as alternating A and B segments by position alone: the first
            // line is A, the next is B, and so on. A transfer is added only when its B line has
            // been read. For lines A1, B1, A2, B2 the result has two transfers. For A1, B1, A2 it
            // has one, and the unmatched A2 is left out.
            List<RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix> deserializaTransferencias(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    var transferencias = new List<RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix>();

                    RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix transferencia = null;
                    // Tracks which segment the next line is expected to be; it starts at A and
                    // flips after every line, whatever the Segmento character says.
                    var detalheEsperado = "A";

                    foreach (var linha in lote.Detalhes)
                    {
                        if (detalheEsperado == "A")
                        {
                            detalheEsperado = "B";

                            // The new transfer is kept in the outer variable so that the following
                            // B line can attach its segment to it.
                            transferencia = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPix
                            {
                                SegmentoA = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPixSegmentoA
                                {
                                    CodigoDoBanco = linha.Substring(0, 3).ToInt(),
                                    CodigoDoLote = linha.Substring(3, 4).ToInt(),
                                    TipoDeRegistro = linha.Substring(7, 1).ToInt(),
                                    NumeroDoRegistro = linha.Substring(8, 5).ToInt(),
                                    Segmento = linha.Substring(13, 1),
                                    TipoDeMovimento = linha.Substring(14, 3).ToInt(),
                                    CodigoDaCamaraCentralizadora = linha.Substring(17, 3).ToInt(),
                                    CodigoDoBancoFavorecido = linha.Substring(20, 3).ToInt(),
                                    NomeDoFavorecido = linha.Substring(43, 30),
                                    NumeroDoDocumentoDoPagador = linha.Substring(73, 20),
                                    DataDePagamento = linha.Substring(93, 8).ToDateTime("ddMMyyyy") ?? DateTime.Today,
                                    TipoDeMoeda = linha.Substring(101, 3),
                                    ValorDoPagamento = linha.Substring(119, 15).ToDecimal() / 100M,
                                    NossoNumero = linha.Substring(134, 20),
                                    DataEfetiva = linha.Substring(154, 8).ToDateTime("ddMMyyyy") ?? DateTime.Today,
                                    ValorEfetivo = linha.Substring(162, 15).ToDecimal() / 100M,
                                    NumeroDoDocumentoNoRetorno = linha.Substring(197, 6).ToInt(),
                                    InscricaoDoFavorecido = linha.Substring(203, 14),
                                    Ocorrencias = linha.Substring(230, 10)
                                }
                            };
                        }
                        else
                        {
                            // Resets the state so that the line after this B is read as the A of a
                            // new transfer.
                            detalheEsperado = "A";

                            // Segment B lines need at least 227 characters, because the
                            // 100-character Pix key starts at offset 127.
                            transferencia.SegmentoB = new RemessaDePagamentosDTO.LoteDeTransferenciasPix.TransferenciaPixSegmentoB
                            {
                                CodigoDoBanco = linha.Substring(0, 3).ToInt(),
                                CodigoDoLote = linha.Substring(3, 4).ToInt(),
                                TipoDeRegistro = linha.Substring(7, 1).ToInt(),
                                NumeroDoRegistro = linha.Substring(8, 5).ToInt(),
                                Segmento = linha.Substring(13, 1),
                                TipoDeChave = linha.Substring(14, 2),
                                TipoDeInscricaoDoFavorecido = linha.Substring(17, 1).ToInt(),
                                InscricaoDoFavorecido = linha.Substring(18, 14),
                                ChavePix = linha.Substring(127, 100),
                            };

                            // Adding here, after both segments are set, means every listed
                            // transfer has both SegmentoA and SegmentoB.
                            transferencias.Add(transferencia);
                        }
                    }

                    return transferencias;
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar transferências Pix: " + e.Message + "!");
                }
            }

            // Same layout as the deposit lot footer: a six-digit record count at offset 17 and an
            // 18-digit total in cents at offset 23.
            RemessaDePagamentosDTO.LoteDeTransferenciasPix.RodapeDeLote deserializaRodape(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    return new RemessaDePagamentosDTO.LoteDeTransferenciasPix.RodapeDeLote
                    {
                        CodigoDoBanco = lote.Rodape.Substring(0, 3).ToInt(),
                        CodigoDoLote = lote.Rodape.Substring(3, 4).ToInt(),
                        TipoDeRegistro = lote.Rodape.Substring(7, 1).ToInt(),
                        QuantidadeDeRegistros = lote.Rodape.Substring(17, 6).ToInt(),
                        ValorDosPagamentos = lote.Rodape.Substring(23, 18).ToDecimal() / 100M,
                        Ocorrencias = lote.Rodape.Substring(230, 10)
                    };
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar o trailer do lote: " + e.Message + "!");
                }
            }

            return lotesDeTransferencias;
        }

        /// <summary>
        /// Collects, in file order, every lot whose FormaDePagamento is either the own-bank title
        /// code or the other-banks title code. Both kinds are parsed with the same layout into one
        /// list.
        /// </summary>
        List<RemessaDePagamentosDTO.LoteDeTitulos> deserializaLotesDeTitulos()
        {
            var lotesDeTitulos = new List<RemessaDePagamentosDTO.LoteDeTitulos>();

            foreach (var lote in arquivo.Lotes.Where(l => l.FormaDePagamento == FormaDePagamentoRemessaBancariaVO.TitulosProprioBanco.Codigo || l.FormaDePagamento == FormaDePagamentoRemessaBancariaVO.TitulosOutrosBancos.Codigo).ToList())
            {
                var loteDeTitulos = new RemessaDePagamentosDTO.LoteDeTitulos
                {
                    Cabecalho = desserializaCabecalho(lote),
                    TitulosEmCobranca = desserializaTitulos(lote),
                    Rodape = desserializaRodape(lote),
                };

                lotesDeTitulos.Add(loteDeTitulos);
            }

            // Reads the title lot header with the same offsets as the deposit and Pix lot headers.
            RemessaDePagamentosDTO.LoteDeTitulos.CabecalhoDeLote desserializaCabecalho(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    return new RemessaDePagamentosDTO.LoteDeTitulos.CabecalhoDeLote
                    {
                        CodigoDoBanco = lote.Cabecalho.Substring(0, 3).ToInt(),
                        CodigoDoLote = lote.Cabecalho.Substring(3, 4).ToInt(),
                        TipoDeRegistro = lote.Cabecalho.Substring(7, 1).ToInt(),
                        TipoDeOperacao = lote.Cabecalho.Substring(8, 1),
                        TipoDePagamento = lote.Cabecalho.Substring(9, 2).ToInt(),
                        FormaDePagamento = lote.Cabecalho.Substring(11, 2).ToInt(),
                        VersaoDoLayout = lote.Cabecalho.Substring(13, 3).ToInt(),
                        TipoDeInscricaoDaEmpresa = lote.Cabecalho.Substring(17, 1).ToInt(),
                        InscricaoDaEmpresa = lote.Cabecalho.Substring(18, 14),
                        CodigoDaAgencia = lote.Cabecalho.Substring(52, 5).ToInt(),
                        NumeroDaContaCorrente = lote.Cabecalho.Substring(58, 12).ToInt(),
                        DigitoVerificadorDaConta = lote.Cabecalho.Substring(70, 1),
                        NomeDaEmpresa = lote.Cabecalho.Substring(72, 30),
                        FinalidadeDoLote = lote.Cabecalho.Substring(102, 30),
                        Historico = lote.Cabecalho.Substring(132, 10),
                        Ocorrencias = lote.Cabecalho.Substring(230, 10)
                    };
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar o header do arquivo: " + e.Message + "!");
                }
            }

            // Each detail line is one title record. The 44-character barcode at offset 17 is kept
            // as text. The nominal value, discounts, additions and paid value are in cents, so
            // 000000000050000 becomes 500.00. Dates for which ToDateTime yields null fall back to
            // today.
            List<RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca> desserializaTitulos(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    var titulos = new List<RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca>();

                    foreach (var linhaRepresentandoTitulo in lote.Detalhes)
                    {
                        var titulo = new RemessaDePagamentosDTO.LoteDeTitulos.TituloEmCobranca
                        {
                            CodigoDoBanco = linhaRepresentandoTitulo.Substring(0, 3).ToInt(),
                            CodigoDoLote = linhaRepresentandoTitulo.Substring(3, 4).ToInt(),
                            TipoDeRegistro = linhaRepresentandoTitulo.Substring(7, 1).ToInt(),
                            NumeroDoRegistro = linhaRepresentandoTitulo.Substring(8, 5).ToInt(),
                            Segmento = linhaRepresentandoTitulo.Substring(13, 1),
                            TipoDeMovimento = linhaRepresentandoTitulo.Substring(14, 3).ToInt(),
                            CodigoDeBarras = linhaRepresentandoTitulo.Substring(17, 44),
                            NomeDoFavorecido = linhaRepresentandoTitulo.Substring(61, 30),
                            DataDeVencimento = linhaRepresentandoTitulo.Substring(91, 8).ToDateTime("ddMMyyyy") ?? DateTime.Today,
                            ValorNominalDoTitulo = linhaRepresentandoTitulo.Substring(99, 15).ToDecimal() / 100M,
                            ValorDosDescontos = linhaRepresentandoTitulo.Substring(114, 15).ToDecimal() / 100M,
                            ValorDosAcrescimos = linhaRepresentandoTitulo.Substring(129, 15).ToDecimal() / 100M,
                            DataDePagamento = linhaRepresentandoTitulo.Substring(144, 8).ToDateTime("ddMMyyyy") ?? DateTime.Today,
                            ValorDoPagamento = linhaRepresentandoTitulo.Substring(152, 15).ToDecimal() / 100M,
                            SeuNumero = linhaRepresentandoTitulo.Substring(182, 20),
                            NossoNumero = linhaRepresentandoTitulo.Substring(202, 20),
                            Ocorrencias = linhaRepresentandoTitulo.Substring(230, 10)
                        };

                        titulos.Add(titulo);
                    }

                    return titulos;
                }
                catch (Exception e)
                {
                    // As with deposits, one failing line discards every title of the lot.
                    throw new Exception("Falha ao carregar título: " + e.Message + "!");
                }
            }

            RemessaDePagamentosDTO.LoteDeTitulos.RodapeDeLote desserializaRodape(ArquivoDePagamentosSerializadoDTO.Lote lote)
            {
                try
                {
                    return new RemessaDePagamentosDTO.LoteDeTitulos.RodapeDeLote
                    {
                        CodigoDoBanco = lote.Rodape.Substring(0, 3).ToInt(),
                        CodigoDoLote = lote.Rodape.Substring(3, 4).ToInt(),
                        TipoDeRegistro = lote.Rodape.Substring(7, 1).ToInt(),
                        QuantidadeDeRegistros = lote.Rodape.Substring(17, 6).ToInt(),
                        ValorDosPagamentos = lote.Rodape.Substring(23, 18).ToDecimal() / 100M,
                        Ocorrencias = lote.Rodape.Substring(230, 10)
                    };
                }
                catch (Exception e)
                {
                    throw new Exception("Falha ao carregar o trailer do lote: " + e.Message + "!");
                }
            }

            return lotesDeTitulos;
        }

        /// <summary>
        /// Reads the file footer by position only: the lot count at offsets 17 to 22 and the record
        /// count at 23 to 28, so the line needs at least 29 characters. Neither count is checked
        /// against what was parsed.
        /// </summary>
        RemessaDePagamentosDTO.RodapeDeArquivo deserializaRodapeDoArquivo()
        {
            try
            {
                return new RemessaDePagamentosDTO.RodapeDeArquivo
                {
                    CodigoDoBanco = arquivo.Rodape.Substring(0, 3).ToInt(),
                    CodigoDoLote = arquivo.Rodape.Substring(3, 4).ToInt(),
                    TipoDeRegistro = arquivo.Rodape.Substring(7, 1).ToInt(),
                    QuantidadeDeLotes = arquivo.Rodape.Substring(17, 6).ToInt(),
                    QuantidadeDeRegistros = arquivo.Rodape.Substring(23, 6).ToInt()
                };
            }
            catch (Exception e)
            {
                throw new Exception("Falha ao carregar o trailer do arquivo: " + e.Message + "!");
            }
        }
    }
}
