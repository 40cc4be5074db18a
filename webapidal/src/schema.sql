-- Tables that the Web API, the WeChat site and webapidal read and write (SQL Server).
create table wx_hyxx (hykh varchar(50), hyxm varchar(50), hymm varchar(50), mobileno varchar(50));
create table wx_ygxx (bh varchar(50), ygmc varchar(50), mm varchar(50), zt varchar(50));
create table wx_sjjl (id int, hykh varchar(50), rq varchar(50), dj money, sl int, sysl int, jl varchar(50), czy varchar(50), zt int, bz varchar(200), xmmch varchar(50), yxsj datetime, jzfs varchar(100), ssje money, alipay money, wxpay money, payno varchar(100), czk money, xj money, xyk money, diy1 money, diy2 money, diy3 money, zdh varchar(50), rq1 varchar(50), sksj varchar(100));
create table wx_hykc (id varchar(50), mch varchar(200), kcmch varchar(200), kcjl varchar(200), rq varchar(200), ksrq varchar(200), jsrq varchar(200), bz varchar(200));
create table wx_hykcmx (mxid int identity(1,1) primary key, id as (mxid), kcid varchar(50), xh int, rq varchar(200), kssj varchar(200), jssj varchar(200), rs int, tq int, bz varchar(200));
create table wx_hyyd (hyydid int identity(1,1) primary key, id int, kcmxid int, hybh varchar(200), hyxm varchar(200), ydrq varchar(200), qdrq varchar(200), czy varchar(200), sjjlid int, bz varchar(200), state int default 0, ydstate int, qdstate int, cancelstate int);
create table wx_Token (StaffId int, SignToken varchar(100), ExpireTime varchar(100));
create table sjxm (mch varchar(200));
create table wx_login (UserSignID varchar(50), Hideuserbh varchar(50), HidType varchar(20), UserName varchar(50), UserPwd varchar(50));
